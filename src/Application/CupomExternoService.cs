/*
 * Writes, updates and looks up external coupons in PostgreSQL, and classifies coupon types by
 * string. Code and Type are lowercased and trimmed, and Document passes through ToReplaceCpfCnpj,
 * the same way in Adicionar, Migrar and Obter, so stored values and lookup filters match. The
 * Porcentagem, Fixo and FreteGratis checks normalize their input with that same chain before
 * comparing it to a fixed literal. Tipo maps a prize category id to a type string.
 */
using System;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Helpers;

namespace LordaVio.Shared.Domain.Application
{
    public class CupomExternoService : ICupomExternoService
    {
        private readonly ICupomExternoRepository _cupomExternoRepository;

        public CupomExternoService
        (
            ICupomExternoRepository cupomExternoRepository
        )
        {
            _cupomExternoRepository = cupomExternoRepository;
        }

        public void Adicionar(CupomExternoViewModel request)
        {
            // Id and DataCadastro are not set here, unlike in Migrar.
            var cupomExterno = new CupomExternoPostgreSql
            {
                Codigo = request.Code.ToLowerCase()?.Trim()?.TrimEnd()?.TrimStart(),
                Tipo = request.Type.ToLowerCase()?.Trim()?.TrimEnd()?.TrimStart(),
                Documento = request.Document.ToReplaceCpfCnpj(),
                Ativo = request.Active,
                CadastrouGanhou = request.RegisteredWon,
                Valor = request.Value,
                Resgatado = request.Redeemed,
                MembroPaiId = request.StoreId,
                Reservado = request.Reserved,
                PremioId = request.AwardId,
                PresenteDeAniversario = request.BirthdayGift,
                DataAlteracao = Util.DataHoraBrasilia,
                ResponsavelCadastro = request.AccountManager,
                ResponsavelAlteracao = request.AccountManager
            };

            _cupomExternoRepository.Adicionar(cupomExterno);
        }

        public void Migrar(CupomExternoViewModel request)
        {
            // Differs from Adicionar only in carrying Id and DataCadastro over from the request,
            // so a migrated record keeps its identity and registration time; DataAlteracao is
            // still the current time.
            var cupomExterno = new CupomExternoPostgreSql
            {
                Id = request.Id,
                DataCadastro = request.DateRegister,
                Codigo = request.Code.ToLowerCase()?.Trim()?.TrimEnd()?.TrimStart(),
                Tipo = request.Type.ToLowerCase()?.Trim()?.TrimEnd()?.TrimStart(),
                Documento = request.Document.ToReplaceCpfCnpj(),
                Ativo = request.Active,
                CadastrouGanhou = request.RegisteredWon,
                Valor = request.Value,
                Resgatado = request.Redeemed,
                MembroPaiId = request.StoreId,
                Reservado = request.Reserved,
                PremioId = request.AwardId,
                PresenteDeAniversario = request.BirthdayGift,
                DataAlteracao = Util.DataHoraBrasilia,
                ResponsavelCadastro = request.AccountManager,
                ResponsavelAlteracao = request.AccountManager
            };

            _cupomExternoRepository.Adicionar(cupomExterno);
        }

        public void Atualizar(CupomExternoPostgreSql request)
        {
            // The caller's entity is changed in place: its DataAlteracao is overwritten before the
            // update is sent.
            request.DataAlteracao = Util.DataHoraBrasilia;
            _cupomExternoRepository.Atualizar(request);
        }

        public CupomExternoPostgreSql Obter(CupomExternoViewModel request)
        {
            // Eight fields form the filter, with the same normalization as on write.
            return _cupomExternoRepository.Obter(new CupomExternoPostgreSql
            {
                Reservado = request.Reserved,
                Resgatado = request.Redeemed,
                Ativo = request.Active,
                MembroPaiId = request.StoreId,
                Valor = request.Value,
                Tipo = request.Type.ToLowerCase()?.Trim()?.TrimEnd()?.TrimStart(),
                Documento = request.Document.ToReplaceCpfCnpj(),
                Codigo = request.Code.ToLowerCase()?.Trim()?.TrimEnd()?.TrimStart()
            });
        }

        public bool Porcentagem(string tipo)
        {
            tipo = tipo.ToLowerCase()?.Trim()?.TrimEnd()?.TrimStart();
            // The comparison is case-sensitive against a lowercase literal, so it relies on the
            // normalization above.
            if (tipo == "porcentagem")
                return true;
            return false;
        }

        public bool Fixo(string tipo)
        {
            tipo = tipo.ToLowerCase()?.Trim()?.TrimEnd()?.TrimStart();
            if (tipo == "fixo")
                return true;
            return false;
        }

        public string Tipo(Guid premioCategoriaId)
        {
            // Each later line overrides the earlier result only on its own match, and an id
            // matching none of the three constants yields an empty string.
            var tipo = premioCategoriaId == Util.ToGuid("5deab305-a72d-44e3-8248-0ace49c7e8c6") ? "fixo" : "";
            tipo = premioCategoriaId == Util.ToGuid("9b51065c-e126-4e58-8574-11fa7ab6d73b") ? "porcentagem" : tipo;
            tipo = premioCategoriaId == Util.ToGuid("15f24a30-1d0e-4eff-80da-e997dfb921f8") ? "produto" : tipo;

            return tipo;
        }

        public bool FreteGratis(string tipo)
        {
            // Same normalization and literal comparison as Porcentagem and Fixo.
            tipo = tipo.ToLowerCase()?.Trim()?.TrimEnd()?.TrimStart();

            if (tipo == "frete-gratis")
                return true;

            return false;
        }
    }
}
