/*
 * Builds ad handlers through the shared factory base and reports the lowercased NullAdHandler type
 * name as its null identifier.
 */
using System;
using IxleRa.Common.Impl;

namespace IxleRa.Ads.Api
{
    /// <summary> Factory for ad handlers. </summary>
    public class AdHandlerFactory : DefaultFactoryBase<IAdHandler>, IAdHandlerFactory
    {
        private string _nullAdHandler;

        public AdHandlerFactory()
        {
            // Computed once per instance, so "NullAdHandler" yields "nulladhandler".
            _nullAdHandler = typeof(NullAdHandler).Name.ToLower();
        }

        public override string GetNullIdentifier()
        {
            return _nullAdHandler;
        }
    }
}
