using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using WELBEZA.Data.EntityFramework;
using WELBEZA.WebAPI;
using Xunit;

namespace WELBEZA.Tests
{
    /// <summary>
    /// The Web API as the start joins it, in memory, against the PostgreSQL cluster that run.sh starts
    /// </summary>
    public class WebApiTests
    {
        /// <summary>
        /// Builds a fresh configuration through the application's own registration on every call,
        /// so routes, filters and CORS match the running service without a host.
        /// </summary>
        private static Task<HttpResponseMessage> Send(HttpRequestMessage request)
        {
            HttpConfiguration config = new HttpConfiguration();
            WebApiApplication.Register(config);
            return new HttpMessageInvoker(new HttpServer(config)).SendAsync(request, CancellationToken.None);
        }

        private static Task<HttpResponseMessage> Post(string path, string json, string sessionId = null)
        {
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, "http://localhost/api/" + path);
            request.Content = new StringContent(json, Encoding.UTF8, "application/json");
            if (sessionId != null)
            {
                // The header is left out when null so the missing-header case can be tested.
                request.Headers.Add("SessionId", sessionId);
            }
            return Send(request);
        }

        private static async Task<string> CreateDevice()
        {
            string sessionId = Guid.NewGuid().ToString();
            Assert.Equal(HttpStatusCode.OK, (await Post("UserService/Create", "{\"SessionId\":\"" + sessionId + "\",\"DeviceName\":\"Phone\"}")).StatusCode);
            return sessionId;
        }

        private static string Answer(string sessionId, int itemType)
        {
            // Duration is sent as "hh:mm:ss" so it binds to a TimeSpan; QuestionNumber is fixed at
            // 4.
            return "{\"ItemType\":" + itemType + ",\"QuestionNumber\":4,\"Answer\":\"B\",\"IsRight\":true,\"Duration\":\"00:00:03\",\"User_SessionId\":\"" + sessionId + "\"}";
        }

        [Fact]
        public async Task UserCreateStoresTheDeviceOnceAndRefusesAnEmptyDeviceName()
        {
            string sessionId = await CreateDevice();
            using (CEBDBContext context = new CEBDBContext())
            {
                Assert.Equal("Phone", context.UserDevices.Single(u => u.SessionId == sessionId).DeviceName);
            }
            // A second create with the same SessionId is refused, so a device is stored only once.
            Assert.Equal(HttpStatusCode.BadRequest, (await Post("UserService/Create", "{\"SessionId\":\"" + sessionId + "\",\"DeviceName\":\"Phone\"}")).StatusCode);
            // An empty DeviceName is refused even with a new SessionId.
            Assert.Equal(HttpStatusCode.BadRequest, (await Post("UserService/Create", "{\"SessionId\":\"" + Guid.NewGuid() + "\",\"DeviceName\":\"\"}")).StatusCode);
        }

        [Fact]
        public async Task PreflightGetsTheCorsHeaders()
        {
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Options, "http://localhost/api/AnswerService/CreateFI");
            request.Headers.Add("Origin", "http://phone.example");
            request.Headers.Add("Access-Control-Request-Method", "POST");
            // The allowed headers are expected to echo exactly what the preflight asked for,
            // including the custom SessionId header.
            request.Headers.Add("Access-Control-Request-Headers", "content-type,sessionid");
            HttpResponseMessage response = await Send(request);

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal("*", response.Headers.GetValues("Access-Control-Allow-Origin").Single());
            Assert.Equal("POST", response.Headers.GetValues("Access-Control-Allow-Methods").Single());
            Assert.Equal("content-type,sessionid", response.Headers.GetValues("Access-Control-Allow-Headers").Single());
        }

        [Theory]
        [InlineData("CreateDWINFO")]
        [InlineData("CreateFI")]
        public async Task AnswerCreateStoresTheAnswerAndRefusesAMissingItemType(string action)
        {
            string sessionId = await CreateDevice();
            Assert.Equal(HttpStatusCode.OK, (await Post("AnswerService/" + action, Answer(sessionId, 2), sessionId)).StatusCode);
            // ItemType 0 fails the "Please provide item type." rule and yields 400.
            Assert.Equal(HttpStatusCode.BadRequest, (await Post("AnswerService/" + action, Answer(sessionId, 0), sessionId)).StatusCode);

            using (CEBDBContext context = new CEBDBContext())
            {
                // Compares User_SessionId with plain SQL equality. Single then proves exactly one
                // row exists, so the refused post stored nothing.
                context.Configuration.UseDatabaseNullSemantics = true;
                Guid id = action == "CreateFI"
                    ? context.FollowingInstruction.Single(a => a.User_SessionId == sessionId).Id
                    : context.DWINFO.Single(a => a.User_SessionId == sessionId).Id;
                // The stored answer must have been given a non-empty id.
                Assert.NotEqual(Guid.Empty, id);
            }
        }

        [Fact]
        public async Task AnswerServiceNeedsTheSessionIdOfARegisteredDevice()
        {
            string sessionId = await CreateDevice();

            // Without the SessionId header the call is refused with InvalidSessionId.
            HttpResponseMessage response = await Post("AnswerService/CreateDWINFO", Answer(sessionId, 1));
            Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
            Assert.Contains("InvalidSessionId", await response.Content.ReadAsStringAsync());

            // A well-formed but unregistered SessionId is refused with RecordNotFound.
            response = await Post("AnswerService/CreateDWINFO", Answer(sessionId, 1), Guid.NewGuid().ToString());
            Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
            Assert.Contains("RecordNotFound", await response.Content.ReadAsStringAsync());

            // Only the header of a registered device lets the same body through.
            Assert.Equal(HttpStatusCode.OK, (await Post("AnswerService/CreateDWINFO", Answer(sessionId, 1), sessionId)).StatusCode);
        }
    }
}
