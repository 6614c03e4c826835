/*
 * Checks a store's financial data record, which must have a store id, a registrant, a contact
 * e-mail and phone, a full address, a plan and a birth date. Each missing item adds its label in
 * check order. One exception then lists them all, joined with ", ", through
 * Settings.CampoObrigatorioNaoInformado; otherwise the method returns true.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Packages.Common.Configurations;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Validations.PostgreSql
{
    public static class LojaDadosFinanceiroPostgreSqlValidation
    {
        public static bool Validar(this LojaDadosFinanceiroPostgreSql obj)
        {
            List<string> retorno = new List<string>(0);

            if (obj.MembroPaiId == Guid.Empty)
            {
                retorno.Add("Loja Id");
            }

            if (string.IsNullOrWhiteSpace(obj.ResponsavelCadastro))
            {
                retorno.Add("Responsável cadastro");
            }

            if (string.IsNullOrWhiteSpace(obj.Email))
            {
                retorno.Add("E-mail");
            }

            // Every text field is checked for presence only, so any non-blank value passes.
            if (string.IsNullOrWhiteSpace(obj.Telefone))
            {
                retorno.Add("Telefone/Celular");
            }

            // Logradouro, Numero, Cidade, Bairro, Cep and Uf are each reported on their own, so a
            // record with no address at all yields six labels, from "Logradouro" through "Estado".
            if (string.IsNullOrWhiteSpace(obj.Logradouro))
            {
                retorno.Add("Logradouro");
            }

            if (string.IsNullOrWhiteSpace(obj.Numero))
            {
                retorno.Add("Número");
            }

            if (string.IsNullOrWhiteSpace(obj.Cidade))
            {
                retorno.Add("Cidade");
            }

            if (string.IsNullOrWhiteSpace(obj.Bairro))
            {
                retorno.Add("Bairro");
            }

            if (string.IsNullOrWhiteSpace(obj.Cep))
            {
                retorno.Add("CEP");
            }

            if (string.IsNullOrWhiteSpace(obj.Uf))
            {
                retorno.Add("Estado");
            }

            if (string.IsNullOrWhiteSpace(obj.PlanoId))
            {
                retorno.Add("Plano");
            }

            // DataNascimento is nullable, and only null counts as missing.
            if (!obj.DataNascimento.HasValue)
            {
                retorno.Add("Data de nascimento");
            }

            if (retorno.Any())
            {
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", retorno)));
            }
            return true;
        }
    }
}
