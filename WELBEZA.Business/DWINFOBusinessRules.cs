/*
 * Validates a DWINFO: ItemType and QuestionNumber must each be non-empty, so null, empty,
 * whitespace or default values fail with their own message.
 */
using WELBEZA.Business.Entities;
using FluentValidation;
using FluentValidation.Results;

namespace WELBEZA.Business
{
    public class DWINFOBusinessRules : AbstractValidator<DWINFO>
    {
        public DWINFOBusinessRules()
        {
            RuleFor(c => c.ItemType).NotEmpty().WithMessage("Please provide item type.");
            RuleFor(c => c.QuestionNumber).NotEmpty().WithMessage("Please provide question number.");
        }
    }
}
