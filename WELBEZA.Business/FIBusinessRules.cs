/*
 * Validates a FollowingInstruction: ItemType and QuestionNumber must each be non-empty, so null,
 * empty, whitespace or default values fail with their message.
 */
using WELBEZA.Business.Entities;
using FluentValidation;
using FluentValidation.Results;

namespace WELBEZA.Business
{
    public class FIBusinessRules : AbstractValidator<FollowingInstruction>
    {
        public FIBusinessRules()
        {
            RuleFor(c => c.ItemType).NotEmpty().WithMessage("Please provide item type.");
            RuleFor(c => c.QuestionNumber).NotEmpty().WithMessage("Please provide question number.");
        }
    }
}
