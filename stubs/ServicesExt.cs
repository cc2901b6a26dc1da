// Stand-in for the maker's ServicesExt library, which can't be had: only the members that this project calls.
using System.Web.Mvc;

namespace ServicesExt
{
    public static class InjectionHelper
    {
        /// <summary>
        /// Сервис, зарегистрированный приложением через DependencyResolver
        /// </summary>
        public static T Resolve<T>()
        {
            return DependencyResolver.Current.GetService<T>();
        }
    }
}
