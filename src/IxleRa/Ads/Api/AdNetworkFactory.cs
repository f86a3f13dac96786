using System;
using IxleRa.Common.Impl;

namespace IxleRa.Ads.Api
{
    /// <summary> 
    /// Factory for ad networks. 
    /// </summary>
    public class AdNetworkFactory : DefaultFactoryBase<IAdNetwork>, IAdNetworkFactory
    {
        private string _nullNetwork;

        /// <summary>
        /// Initializes a new instance of class - AdNetworkFactory.
        /// </summary>
        public AdNetworkFactory()
        {
            // Lowercased type name, "nulladnetwork", serves as the null identifier.
            _nullNetwork = typeof(NullAdNetwork).Name.ToLower();
        }

        public override string GetNullIdentifier()
        {
            return _nullNetwork;
        }

        public override IAdNetwork GetService(string description, params object[] parameters)
        {
            // Retrieve the service
            IAdNetwork network = base.GetService(description);

            // Initialize if supported
            IAdNetworkInit initialization = network as IAdNetworkInit;
            // Networks without IAdNetworkInit are returned as is, and the parameters are ignored.
            if (initialization != null)
            {
                // Init runs on every call to this method, with whatever parameters that call
                // received.
                initialization.Init(parameters);
            }
            return network;
        }
    }
}
