/*
 * Request body for CreateFI, which reads every field except CreatedDate and UpdatedDate and sets
 * both dates from server time.
 */
using System;

namespace WELBEZA.WebAPI.Models
{
    public class FIAnswerViewModel
    {
        public int ItemType { get; set; }

        public int QuestionNumber { get; set; }

        public string Answer { get; set; }

        public bool IsRight { get; set; }

        public TimeSpan Duration { get; set; }

        public DateTime CreatedDate { get; set; }

        public DateTime UpdatedDate { get; set; }

        public string User_SessionId { get; set; }
    }
}
