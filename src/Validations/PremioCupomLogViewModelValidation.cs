/*
 * Checks a coupon-redemption log entry in a fixed order and throws on the first failure: the
 * redemption type and its description, then both the coupon code argument and model.Code, then the
 * partner id.
 */
using LordaVio.Shared.Domain.ViewModels;
using System;

namespace LordaVio.Shared.Domain.Validations
{
    public static class PremioCupomLogViewModelValidation
    {
        public static void Validar(this PremioCupomLogViewModel model, string codigo)
        {
            if (model.Type == 0 || string.IsNullOrWhiteSpace(model.DescriptionType))
                throw new Exception("Informe o tipo de resgate");

            if (string.IsNullOrWhiteSpace(codigo) || string.IsNullOrWhiteSpace(model.Code))
                throw new Exception("Informe o código do cupom");

            if (!model.PartnerGroupId.HasValue)
                throw new Exception("Informe o id do parceiro");
        }
    }
}
