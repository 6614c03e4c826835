/*
 * Fills a coupon log entry from a points record and an award. PreencherCampos copies store,
 * account manager, document and coupon code from the points record, and id, coupon value and name
 * from the award. It then picks a numeric Type with a label from the award category.
 */
using System;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Packages.Common.Helpers;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class PremioCupomLogViewModel : BaseViewModel
    {
        public Guid StoreId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public decimal ValueCoupon { get; set; }

        public string Code { get; set; }

        public string Document { get; set; }

        public Guid? AwardId { get; set; }

        public int Type { get; set; }

        public string DescriptionType { get; set; }

        public bool Used { get; set; }
        public bool EmailSent { get; set; }

        public Guid? PartnerGroupId { get; set; }
        
        public string PartnerCouponId { get; set; }

        public void PreencherCampos(MotorDePontoPostgreSql motorDePontoPostgreSql, PremioPostgreSql premioPostgreSql)
        {
            StoreId = motorDePontoPostgreSql.MembroPaiId;
            AccountManager = motorDePontoPostgreSql.ResponsavelCadastro;
            Document = motorDePontoPostgreSql.Documento;
            Code = motorDePontoPostgreSql.CodigoCupom;
            // A new log starts inactive, unused and with no email sent, overwriting any earlier
            // flags.
            Active = false;
            Used = false;
            EmailSent = false;
            AwardId = premioPostgreSql.Id;
            ValueCoupon = premioPostgreSql.ValorCupom;
            // Description and Name receive the same text built from the award name.
            Description = $"Voucher de desconto LordaVio. Prêmio: {premioPostgreSql.Nome}";
            Name = $"Voucher de desconto LordaVio. Prêmio: {premioPostgreSql.Nome}";
            // The category id goes through Util.TypeAwardByStr up to three times: fixed gives 2,
            // discount 1 and free-shipping 3. Only if none match does IsProductAward decide Type
            // 4. When nothing matches, Type and DescriptionType keep prior values, which are 0 and
            // null on a fresh object.
            if (Util.TypeAwardByStr(premioPostgreSql.PremioCategoriaId) == "fixed")
            {
                Type = 2;
                DescriptionType = "Valor (R$)";
            } 
            else if (Util.TypeAwardByStr(premioPostgreSql.PremioCategoriaId) == "discount")
            {
                Type = 1;
                DescriptionType = "Desconto (%)";
            }
            else if (Util.TypeAwardByStr(premioPostgreSql.PremioCategoriaId) == "free-shipping")
            {
                Type = 3;
                DescriptionType = "Desconto (%)";
            } 
            else if (Util.IsProductAward(premioPostgreSql.PremioCategoriaId))
            {
                Type = 4;
                DescriptionType = "Produto";
            }
        }
    }
}
