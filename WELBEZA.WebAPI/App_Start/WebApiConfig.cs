/*
 * Sets up Web API by allowing CORS from any origin, header and method, then maps attribute routes
 * and the conventional api/{controller}/{id} route.
 */
using System.Web.Http;
using System.Web.Http.Cors;

namespace WELBEZA.WebAPI
{
    public static class WebApiConfig
    {
        public static void Register(HttpConfiguration config)
        {
            var corsAttr = new EnableCorsAttribute("*", "*", "*");
            config.EnableCors(corsAttr);

            // Web API routes
            config.MapHttpAttributeRoutes();

            // Because id is optional, a path such as api/UserService matches without an id
            // segment.
            config.Routes.MapHttpRoute(
                name: "DefaultApi",
                routeTemplate: "api/{controller}/{id}",
                defaults: new { id = RouteParameter.Optional }
            );
        }
    }
}
