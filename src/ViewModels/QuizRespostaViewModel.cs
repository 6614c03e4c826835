/*
 * Holds one quiz answer for a store and document. The constructor marks it active and sets Type to
 * nps-padrao, which stands unless a caller or deserializer overwrites it, while EarnPoints and
 * Punctuated start false.
 */
using System;
using LordaVio.Shared.Domain.ViewModels;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class QuizRespostaViewModel : BaseViewModel
    {
        public QuizRespostaViewModel()
        {
            Active = true;
            Type = "nps-padrao";
        }

        public Guid StoreId { get; set; }

        public string Document { get; set; }

        public string Answer { get; set; }

        public int Note { get; set; }

        public string Request { get; set; }

        public string Type { get; set; }
        
        public bool EarnPoints { get; set; }
        
        public bool Punctuated { get; set; }
        
        public string AnswerStore { get; set; }
    }
}
