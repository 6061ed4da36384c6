/*
 * Exposes a POST endpoint that registers a user device. It copies the posted session id and device
 * name into a UserDevice, stamps UTC times and passes it to a business service wrapping the
 * injected data service. It has no CustomAuthorization, so this call needs no SessionId header,
 * and the SessionId stored here is what that filter later looks up for the answer endpoints.
 */
using WELBEZA.Business;
using WELBEZA.Business.Entities;
using WELBEZA.Interfaces;
using WELBEZA.WebAPI.Models;
using Ninject;
using System;
using System.Net;
using System.Net.Http;
using System.Web.Http;

namespace WELBEZA.WebAPI.WebApiControllers
{
    /// <summary>
    /// Represents user service controller class
    /// </summary>
    [RoutePrefix("api/UserService")]
    public class UserServiceController : ApiController
    {
        #region Properties

        /// <summary>
        /// field of type IUserDataService
        /// </summary>
        [Inject]
        public IUserDataService _userDataService { get; set; }

        #endregion Properties

        #region POST Actions

        /// <summary>
        /// Method to create a User instance
        /// </summary>
        /// <param name="request"></param>
        /// <param name="userViewModel"></param>
        /// <returns>HttpResponse</returns>
        [Route("Create")]
        [HttpPost]
        public HttpResponseMessage Create(HttpRequestMessage request, UserViewModel userViewModel)
        {
            // Create assigns its out argument, so this initial instance is discarded.
            TransactionalInformation transaction = new TransactionalInformation();
            UserDevice userDevice = new UserDevice();
            userDevice.SessionId = userViewModel.SessionId;
            userDevice.DeviceName = userViewModel.DeviceName;
            userDevice.CreatedDate = DateTime.UtcNow;
            userDevice.UpdatedDate = DateTime.UtcNow;

            UserBusinessService userService = new UserBusinessService(_userDataService);
            userService.Create(userDevice, out transaction);

            // A failed ReturnStatus yields a bare 400, and success yields 200, both with no body.
            if (!transaction.ReturnStatus)
            {
                return request.CreateResponse(HttpStatusCode.BadRequest);
            }

            return request.CreateResponse(HttpStatusCode.OK);
        }

        #endregion POST Actions
    }
}
