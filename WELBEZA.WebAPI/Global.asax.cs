using System.Web.Http;
using System.Web.Mvc;
using System.Web.Routing;
using Ninject;
using Ninject.Web.WebApi;
using WELBEZA.Data.EntityFramework.DataServices;
using WELBEZA.Interfaces;

namespace WELBEZA.WebAPI
{
    public class WebApiApplication : System.Web.HttpApplication
    {
        protected void Application_Start()
        {
            GlobalConfiguration.Configure(Register);
            FilterConfig.RegisterGlobalFilters(GlobalFilters.Filters);
            RouteConfig.RegisterRoutes(RouteTable.Routes);
        }

        /// <summary>
        /// Web API routes, and the Ninject kernel that hands controllers their data services
        /// </summary>
        public static void Register(HttpConfiguration config)
        {
            WebApiConfig.Register(config);

            StandardKernel kernel = new StandardKernel();
            kernel.Bind<IUserDataService>().To<UserDataService>();
            kernel.Bind<IDWINFOAnswerDataService>().To<DWINFOAnswerDataService>();
            kernel.Bind<IFIAnswerDataService>().To<FIAnswerDataService>();
            config.DependencyResolver = new NinjectDependencyResolver(kernel);
        }
    }
}
