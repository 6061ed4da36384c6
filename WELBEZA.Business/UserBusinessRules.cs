/*
 * Validates a UserDevice: SessionId and DeviceName must each be non-empty, rejecting null, empty,
 * whitespace or default values.
 */
using WELBEZA.Business.Entities;
using FluentValidation;

namespace WELBEZA.Business
{
    public class UserBusinessRules : AbstractValidator<UserDevice>
    {
        public UserBusinessRules()
        {
            RuleFor(c => c.SessionId).NotEmpty().WithMessage("Session Id is required.");
            RuleFor(c => c.DeviceName).NotEmpty().WithMessage("Device Name is required.");
        }
    }
}
