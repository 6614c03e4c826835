/*
 * Describes an award for editing and display, with a Grid of GradePremioViewModel options that
 * each hold VariavelGradePremioViewModel variables; both lists start empty. PreencherPontos turns
 * the price text of a given award into a whole point count using the rules' conversion percentage.
 * PreencherLimit clamps the inherited Limit taken from another instance.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Packages.Common.Helpers;

#endregion

namespace LordaVio.Shared.Domain.ViewModels
{
    public class PremioViewModel : BaseViewModel
    {
        public PremioViewModel()
        {
            Visible = true;
            Grid = new List<GradePremioViewModel>(0);
        }

        public Guid StoreId { get; set; }

        public string Name { get; set; }

        public string NameUsa { get; set; }

        public bool Highlighted { get; set; }

        public decimal Point { get; set; }

        public Guid CategoryAwardId { get; set; }

        public bool Coupon { get; set; }
        
        public string ProductCode { get; set; }

        public string Sku { get; set; }

        public decimal ValueCoupon { get; set; }

        public bool Percent { get; set; }

        public string OtherType { get; set; }

        public string Image { get; set; }

        public string Extension { get; set; }

        public string Description { get; set; }

        public string DescriptionUsa { get; set; }

        public string DescriptionTag { get; set; }

        public string DescriptionTagUsa { get; set; }

        public int? Level { get; set; }

        public string TitleTag { get; set; }

        public string TitleTagUsa { get; set; }

        public bool Visible { get; set; }

        public string MetaTag { get; set; }

        public string MetaTagUsa { get; set; }

        public bool Gift { get; set; }

        public string UrlImage { get; set; }

        public bool ExternalProduct { get; set; }
        public string Price { get; set; }
        public bool NewProduct { get; set; }
        public bool UpdatingManually { get; set; }

        public IEnumerable<GradePremioViewModel> Grid { get; set; }

        public void PreencherPontos(RegrasPostgreSql regras, PremioViewModel premio)
        {
            // Reads Price from the passed award, not from this instance, and overwrites Point.
            Point = CalcularPontosPremio(regras.Regras.PorcentagemDeConversao, premio.Price);
        }

        /// <summary>
        /// Strips BRL and R$, treats whichever of comma or dot appears last as the decimal mark,
        /// and parses with pt-BR. Example: R$ 1.234,56 with percent 10 becomes 1234,56, parses to
        /// 1234.56, divides by 0.1 to 12345.6 and rounds to 12346.
        /// </summary>
        private decimal CalcularPontosPremio(decimal percent, string value)
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                value = value.Replace("BRL", "");
                value = value.Replace("R$", "");
                if (value.Contains(",") && value.Contains("."))
                {
                    // With both marks present, the earlier kind is a thousands separator: 1,234.56
                    // loses its commas to become 1234.56, and the dot then turns into a comma
                    // below.
                    value = value.LastIndexOf(',') > value.LastIndexOf('.') ? value.Replace(".", "") : value.Replace(",", "");
                }
                // More than one comma means thousands grouping, so 1,234,567 becomes 1234567.
                if (value.Split(',').Length > 2)
                {
                    value = value.Replace(",", "");
                }
                value = value.Replace(".", ",");
                value = value.Trim().TrimStart().TrimEnd();
            }

            var ci = (System.Globalization.CultureInfo) new System.Globalization.CultureInfo("pt-BR", false).Clone();
            ci.NumberFormat.CurrencyDecimalSeparator = ",";
            // The result of TryParse is ignored, so null, blank or unparsable text leaves
            // valueParsed at 0 and the method returns 0.
            decimal.TryParse(value, System.Globalization.NumberStyles.Any, ci, out var valueParsed);
            // The percentage is turned into a fraction; a percent of 0 makes the decimal division
            // throw DivideByZeroException.
            percent = percent / 100;            
            return System.Math.Round(valueParsed / percent, 0);
        }


        public void PreencherLimit(PremioViewModel obj)
        {
            // A Limit over 100 or equal to 0 becomes 100: 250 and 0 give 100, 40 stays 40, and a
            // negative value passes through unchanged.
            Limit = obj.Limit > 100 || obj.Limit == 0 ? 100 : obj.Limit;
        }
    }

    public class GradePremioViewModel
    {
        public GradePremioViewModel()
        {
            Variable = new List<VariavelGradePremioViewModel>(0);
        }

        public string Type { get; set; }

        public string Name { get; set; }

        public string Value { get; set; }

        public string Description { get; set; }

        public bool Active { get; set; }

        public IEnumerable<VariavelGradePremioViewModel> Variable { get; set; }
    }

    public class VariavelGradePremioViewModel
    {
        public string Type { get; set; }

        public string Name { get; set; }

        public string Value { get; set; }

        public bool Active { get; set; }
    }
}
