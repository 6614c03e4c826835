/*
 * Creates or refreshes internal coupons looked up by lowercased code, and checks whether a code is
 * currently usable. Adicionar and CupomValido both start from Obter, which queries the repository
 * by code alone.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Validations.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Helpers;

namespace LordaVio.Shared.Domain.Application
{
    public class CupomInternoService : ICupomInternoService
    {
        private readonly ICupomInternoRepository _cupomInternoRepository;

        public CupomInternoService
        (
            ICupomInternoRepository cupomInternoRepository
        )
        {
            _cupomInternoRepository = cupomInternoRepository;
        }

        public void Adicionar(CupomInternoViewModel obj)
        {
            // An existing coupon with the same code is reused. Codigo and ResponsavelCadastro are
            // set only when none is found, so an existing record keeps its original values for
            // both.
            var data = Obter(obj) ?? new CupomInternoPostgreSql
            {
                Ativo = obj.Active,
                ResponsavelCadastro = obj.AccountManager,
                Codigo = obj.Code.ToLowerCase(),
                Descricao = obj.Description,
                Recorrente = obj.Recurrence,
                TotalRecorrencia = obj.TotalRecurrence,
                DataValidade = obj.ExpirationDate,
                Nome = obj.Name,
                Porcentagem = obj.Percentage,
                Valor = obj.Value
            };

            // Applied to both found and new entities, so repeated calls with the same code
            // overwrite these fields and the change stamp.
            data.Ativo = obj.Active;
            data.Valor = obj.Value;
            data.ResponsavelAlteracao = obj.AccountManager;
            data.DataAlteracao = Util.DataHoraBrasilia;
            data.DataValidade = obj.ExpirationDate;
            data.Recorrente = obj.Recurrence;
            data.TotalRecorrencia = obj.TotalRecurrence;
            data.Nome = obj.Name;
            data.Descricao = obj.Description;
            data.Porcentagem = obj.Percentage;

            CupomInternoValidation.Validar(data);

            // Adicionar is called whether the entity was loaded or newly built.
            _cupomInternoRepository.Adicionar(data);
        }

        public CupomInternoPostgreSql Obter(CupomInternoViewModel obj)
        {
            return _cupomInternoRepository.Obter(new CupomInternoPostgreSql
            {
                Codigo = obj.Code.ToLowerCase(),
            });
        }

        public bool CupomValido(CupomInternoViewModel obj)
        {
            var cupom = Obter(obj);

            // The null check comes first, so the && chain never reads fields of a missing coupon.
            // A coupon passes only when it is active, has a non-blank code, and Util.TotalDays of
            // the current Brasília time and DataValidade is above zero.
            if (cupom != null && !string.IsNullOrWhiteSpace(cupom.Codigo) && cupom.Ativo && Util.TotalDays(Util.DataHoraBrasilia, cupom.DataValidade) > 0)
                return true;

            return false;
        }        
    }
}
