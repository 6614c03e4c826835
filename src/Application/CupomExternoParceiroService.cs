/*
 * Maps partner external-coupon view models onto CupomExternoParceiroPostgreSql entities, either to
 * write them or to use them as query filters. Each method passes the coupon through ToLowerCase
 * before building the entity, so writes and filters use the same form. The two write paths,
 * Adicionar and Validar, fill the same fields, call PreencherChave with the view model and
 * validate. They differ only in which repository method receives the result. The read paths differ
 * in which fields go into the filter and whether Limit and Offset are passed.
 */
using System.Collections.Generic;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Domain.Validations.PostgreSql;
using LordaVio.Shared.Packages.Common.Helpers;

namespace LordaVio.Shared.Domain.Application
{
    public class CupomExternoParceiroService : BaseService, ICupomExternoParceiroService
    {
        /// <summary>
        /// The only repository this service uses; it is assigned once in the constructor.
        /// </summary>
        private readonly ICupomExternoParceiroRepository _cupomExternoParceiroRepository;

        public CupomExternoParceiroService
        (
            ICupomExternoParceiroRepository cupomExternoParceiroRepository
        )
        {
            _cupomExternoParceiroRepository = cupomExternoParceiroRepository;
        }

        public void Adicionar(CupomExternoParceiroViewModel obj)
        {
            // Id comes from the view model rather than being generated here, both responsible
            // fields take AccountManager, and DataAlteracao is the current Brasília time.
            var newObj = new CupomExternoParceiroPostgreSql
            {
                Id = obj.Id,
                Ativo = obj.Active,
                Objeto = obj.Object,
                Cupom = obj.Coupon.ToLowerCase(),
                MembroPaiId = obj.StoreId,
                PedidoId = obj.OrderId,
                Validado = obj.Validated,
                Email = obj.Email,
                ParceiroIdEnum = obj.PartnerIdEnum,
                ParceiroId = obj.PartnerId,
                ResponsavelCadastro = obj.AccountManager,
                DataAlteracao = Util.DataHoraBrasilia,
                ResponsavelAlteracao = obj.AccountManager
            };

            // The key is filled in before validation, so Validar checks the entity with its key
            // already set.
            newObj.PreencherChave(obj);
            CupomExternoParceiroValidation.Validar(newObj);
            _cupomExternoParceiroRepository.Adicionar(newObj);
        }

        public void Validar(CupomExternoParceiroViewModel obj)
        {
            var newObj = new CupomExternoParceiroPostgreSql
            {
                Id = obj.Id,
                Ativo = obj.Active,
                Objeto = obj.Object,
                Cupom = obj.Coupon.ToLowerCase(),
                MembroPaiId = obj.StoreId,
                PedidoId = obj.OrderId,
                Validado = obj.Validated,                
                ParceiroIdEnum = obj.PartnerIdEnum,
                ParceiroId = obj.PartnerId,
                ResponsavelCadastro = obj.AccountManager,
                Email = obj.Email,
                DataAlteracao = Util.DataHoraBrasilia,
                ResponsavelAlteracao = obj.AccountManager
            };

            newObj.PreencherChave(obj);
            CupomExternoParceiroValidation.Validar(newObj);
            // Same entity and checks as Adicionar, but the result goes to the repository's Validar
            // instead of Adicionar.
            _cupomExternoParceiroRepository.Validar(newObj);
        }

        public IEnumerable<CupomExternoParceiroPostgreSql> Listar(CupomExternoParceiroViewModel obj)
        {
            // Filter for a paged list: Objeto is left out, and Limit and Offset are passed
            // through.
            return _cupomExternoParceiroRepository.Listar(new CupomExternoParceiroPostgreSql
            {
                MembroPaiId = obj.StoreId,
                PedidoId = obj.OrderId,
                Validado = obj.Validated,
                ParceiroIdEnum = obj.PartnerIdEnum,
                ParceiroId = obj.PartnerId,
                Ativo = obj.Active,
                Email = obj.Email,
                Cupom = obj.Coupon.ToLowerCase(),
                Limit = obj.Limit,
                Offset = obj.Offset
            });
        }

        public CupomExternoParceiroPostgreSql Obter(CupomExternoParceiroViewModel obj)
        {
            // Same fields as Listar's filter, including Limit and Offset, but the repository
            // returns a single entity.
            return _cupomExternoParceiroRepository.Obter(new CupomExternoParceiroPostgreSql
            {
                MembroPaiId = obj.StoreId,
                Validado = obj.Validated,
                PedidoId = obj.OrderId,
                ParceiroIdEnum = obj.PartnerIdEnum,
                ParceiroId = obj.PartnerId,
                Email = obj.Email,
                Cupom = obj.Coupon.ToLowerCase(),
                Ativo = obj.Active,
                Limit = obj.Limit,
                Offset = obj.Offset
            });
        }

        public IEnumerable<CupomExternoParceiroPostgreSql> ObterPor(CupomExternoParceiroViewModel obj)
        {
            // Unlike Listar and Obter, this filter carries Objeto and omits Ativo.
            var filter = new CupomExternoParceiroPostgreSql
            {
                Objeto = obj.Object,
                MembroPaiId = obj.StoreId,
                PedidoId = obj.OrderId,
                Cupom = obj.Coupon.ToLowerCase(),
                Validado = obj.Validated,
                Email = obj.Email,                
                ParceiroIdEnum = obj.PartnerIdEnum,
                ParceiroId = obj.PartnerId,
                Limit = obj.Limit,
                Offset = obj.Offset
            };

            return _cupomExternoParceiroRepository.ObterPor(filter);
        }

        public bool JaCadastrado(CupomExternoParceiroViewModel obj)
        {
            // No Ativo and no paging here. The key is filled by PreencherChave from the view model
            // as in Adicionar, so the check is made against the same key a write would produce.
            var filter = new CupomExternoParceiroPostgreSql
            {
                Objeto = obj.Object,
                MembroPaiId = obj.StoreId,
                PedidoId = obj.OrderId,
                Email = obj.Email,
                Cupom = obj.Coupon.ToLowerCase(),
                Validado = obj.Validated,
                ParceiroIdEnum = obj.PartnerIdEnum,
                ParceiroId = obj.PartnerId
            };

            filter.PreencherChave(obj);
            return _cupomExternoParceiroRepository.JaCadastrado(filter);
        }
    }
}
