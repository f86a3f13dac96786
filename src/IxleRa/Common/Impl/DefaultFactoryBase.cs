using System;
using System.Linq;

namespace IxleRa.Common.Impl
{
    /// <summary>
    /// Base for factories whose services are the concrete types that implement T, known by their
    /// lowercased type names; an unknown name gives the null service.
    /// </summary>
    public abstract class DefaultFactoryBase<T> where T : class
    {
        public abstract string GetNullIdentifier();

        public virtual T GetService(string description, params object[] parameters)
        {
            Type service = FindService(description) ?? FindService(GetNullIdentifier());
            return (T)Activator.CreateInstance(service);
        }

        static Type FindService(string description)
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => a.GetTypes())
                .FirstOrDefault(t => typeof(T).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract
                    && t.Name.ToLower() == (description ?? string.Empty).ToLower());
        }
    }
}
