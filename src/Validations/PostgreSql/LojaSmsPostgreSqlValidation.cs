/*
 * Validates SMS data at two points. Validar checks a stored store SMS record, including the
 * partner's message id, and ValidarSms checks an outgoing DataSmsModel for its destination and
 * text. Both throw one Exception listing every missing label and otherwise return true.
 */
using LordaVio.Shared.Data.Partners.Outros._21Mobile.Models;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Packages.Common.Configurations;
using System;
using System.Collections.Generic;
using System.Linq; 

namespace LordaVio.Shared.Domain.Validations.PostgreSql
{
    public static class LojaSmsPostgreSqlValidation
    {
        public static bool Validar(this LojaSmsPostgreSql obj)
        {
            var _erros = new List<string>(0);

            if (obj.MembroPaiId == Guid.Empty)
                _erros.Add("Loja Id");
            if (string.IsNullOrWhiteSpace(obj.ResponsavelCadastro))
                _erros.Add("Responsável cadastro");
            if (string.IsNullOrWhiteSpace(obj.Celular))
                _erros.Add("Celular");
            // ParceiroId is a string here, so it is tested for blank text rather than against
            // Guid.Empty as the other records' ids are.
            if (string.IsNullOrWhiteSpace(obj.ParceiroId))
                _erros.Add("Id da mensagem no parceiro (ParceiroId)");   

            if (_erros.Any())
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", _erros)));

            return true;
        }

        public static bool ValidarSms(this DataSmsModel obj)
        {
            var _erros = new List<string>(0);
            
            // A missing Destination is reported with the label "Celular", the same wording used
            // for the store record.
            if (string.IsNullOrWhiteSpace(obj.Destination))
                _erros.Add("Celular");
            if (string.IsNullOrWhiteSpace(obj.MessageText))
                _erros.Add("Mensagem");   

            if (_erros.Any())
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", _erros)));

            return true;
        }
    }
}
