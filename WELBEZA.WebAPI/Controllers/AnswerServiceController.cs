/*
 * Exposes two POST endpoints that store answer records for a session. Each copies the posted view
 * model into a business entity, stamps UTC times and passes it to a business service built around
 * a Ninject-injected data service. The service reports through an out TransactionalInformation,
 * whose ReturnStatus picks a 400 or 200 response with no body.
 */
using WELBEZA.Business;
using WELBEZA.Business.Entities;
using WELBEZA.Interfaces;
using WELBEZA.WebAPI.Filters;
using WELBEZA.WebAPI.Models;
using Ninject;
using System;
using System.Net;
using System.Net.Http;
using System.Web.Http;

namespace WELBEZA.WebAPI.WebApiControllers
{
    /// <summary>
    /// Each action first passes CustomAuthorization, which returns 401 unless the SessionId header
    /// matches a stored user device.
    /// </summary>
    [CustomAuthorization]
    [RoutePrefix("api/AnswerService")]
    public class AnswerServiceController : ApiController
    {
        #region Inject Services

        /// <summary>
        /// field of type IDWINFOAnswerDataService
        /// </summary>
        [Inject]
        public IDWINFOAnswerDataService _answerDataService { get; set; }

        /// <summary>
        /// field of type IFIAnswerDataService
        /// </summary>
        [Inject]
        public IFIAnswerDataService _FIAnswerDataService { get; set; }

        #endregion Inject Services

        #region POST Actions

        [Route("CreateDWINFO")]
        [HttpPost]
        public HttpResponseMessage CreateDWINFO(HttpRequestMessage request, DWINFOAnswerViewModel viewModel)
        {
            // Create assigns its out argument, so this initial instance is discarded.
            TransactionalInformation transaction = new TransactionalInformation();
            DWINFO dwinfo = new DWINFO();
            dwinfo.ItemType = viewModel.ItemType;
            dwinfo.QuestionNumber = viewModel.QuestionNumber;
            // A null or empty Answer is stored as an empty string.
            dwinfo.Answer = (string.IsNullOrEmpty(viewModel.Answer) ? string.Empty : viewModel.Answer);
            dwinfo.IsRight = viewModel.IsRight;
            dwinfo.Duration = viewModel.Duration;
            // Server time is used, so the CreatedDate and UpdatedDate posted in the view model are
            // ignored.
            dwinfo.CreatedDate = DateTime.UtcNow;
            dwinfo.UpdatedDate = DateTime.UtcNow;
            // This comes from the body, not from the SessionId header the filter checked.
            dwinfo.User_SessionId = viewModel.User_SessionId;

            DWINFOBusinessService answerService = new DWINFOBusinessService(_answerDataService);
            answerService.Create(dwinfo, out transaction);

            // A failed status from the business layer becomes a bare 400 with no message.
            if (!transaction.ReturnStatus)
            {
                return request.CreateResponse(HttpStatusCode.BadRequest);
            }

            return request.CreateResponse(HttpStatusCode.OK);
        }


        /// <summary>
        /// Same flow as CreateDWINFO, but it builds a FollowingInstruction and uses the FI data
        /// service.
        /// </summary>
        [Route("CreateFI")]
        [HttpPost]
        public HttpResponseMessage CreateFI(HttpRequestMessage request, FIAnswerViewModel viewModel)
        {
            TransactionalInformation transaction = new TransactionalInformation();
            FollowingInstruction followingInstruction = new FollowingInstruction();
            followingInstruction.ItemType = viewModel.ItemType;
            followingInstruction.QuestionNumber = viewModel.QuestionNumber;
            followingInstruction.Answer = (string.IsNullOrEmpty(viewModel.Answer) ? string.Empty : viewModel.Answer);
            followingInstruction.IsRight = viewModel.IsRight;
            followingInstruction.Duration = viewModel.Duration;
            followingInstruction.CreatedDate = DateTime.UtcNow;
            followingInstruction.UpdatedDate = DateTime.UtcNow;
            followingInstruction.User_SessionId = viewModel.User_SessionId;

            FIBusinessService answerService = new FIBusinessService(_FIAnswerDataService);
            answerService.Create(followingInstruction, out transaction);

            if (!transaction.ReturnStatus)
            {
                return request.CreateResponse(HttpStatusCode.BadRequest);
            }

            return request.CreateResponse(HttpStatusCode.OK);
        }
        #endregion POST Actions
    }
}
