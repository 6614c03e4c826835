/*
 * Exposes MembroGrupo records through the injected repository. Query methods copy repository
 * results into lists. The cnpj lookup first passes its argument through Util.ToReplaceCpfCnpj.
 * Adicionar validates the object and inserts it as given. Atualizar validates, loads the stored
 * record by member and partner group, copies the editable fields onto it, and saves that loaded
 * instance.
 */
using LordaVio.Shared.Domain.Entities.SqlServer;
using LordaVio.Shared.Domain.Interfaces.Repositories.Sql;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Domain.Validations;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Services
{
    public class MembroGrupoService : IMembroGrupoService
    {
        private readonly IMembroGrupoRepository _membroGrupoRepository;

        public MembroGrupoService(IMembroGrupoRepository membroGrupoRepository)
        {
            _membroGrupoRepository = membroGrupoRepository;
        }

        public IList<MembroGrupo> ListarTodos()
        {
            // ToList enumerates the repository result once and gives callers a separate List they
            // can index or modify.
            return _membroGrupoRepository.ListarTodos().ToList();
        }

        public IList<string> ParceirosPorLoja(string cnpj)
        {
            // The cnpj argument goes through Util.ToReplaceCpfCnpj before it reaches the
            // repository, and the query result is copied into a list.
            return _membroGrupoRepository.ParceirosPorLoja(Util.ToReplaceCpfCnpj(cnpj)).ToList();
        }

        /// <summary>
        /// The three ListarPor overloads pick the repository filter by argument types: group plus a
        /// string store id, group alone, or group plus a parent member Guid.
        /// </summary>
        public IList<MembroGrupo> ListarPor(Guid grupoParceiroId, string lojaId)
        {
            return _membroGrupoRepository.ListarPor(grupoParceiroId, lojaId).ToList();
        }

        public IList<MembroGrupo> ListarPor(Guid grupoParceiroId)
        {
            return _membroGrupoRepository.ListarPor(grupoParceiroId).ToList();
        }

        public IList<MembroGrupo> ListarPor(Guid grupoParceiroId, Guid membroPaiId)
        {
            return _membroGrupoRepository.ListarPor(grupoParceiroId, membroPaiId).ToList();
        }

        public IList<MembroGrupo> ListarMembroPaiId(Guid membroPaiId)
        {
            return _membroGrupoRepository.ListarMembroPaiId(membroPaiId).ToList();
        }

        public void Adicionar(MembroGrupo obj)
        {
            // An object that fails MembroGrupoValidation raises a plain Exception whose message
            // names the required fields, and nothing reaches the repository.
            if (!MembroGrupoValidation.Validar(obj))
                throw new Exception(Settings.CampoObrigatorioNaoInformado("Membro Pai Id, Grupo Parceiro Id e Responsável cadastro"));

            _membroGrupoRepository.Adicionar(obj);
        }

        public void Atualizar(MembroGrupo obj)
        {
            if (!MembroGrupoValidation.Validar(obj))
                throw new Exception(Settings.CampoObrigatorioNaoInformado("Membro Pai Id, Grupo Parceiro Id e Responsável cadastro"));

            // The stored record is found by obj.MembroId and obj.GrupoParceiroId, so these two
            // values choose which record changes and are not overwritten themselves.
            var mg = _membroGrupoRepository.ListarMembroPaiId(obj.MembroId, obj.GrupoParceiroId);
            if (mg == null)
                throw new Exception("Desculpe nenhuma loja encontrada, contate o suporte.");

            // Each editable field is copied from obj onto the loaded entity, and properties not
            // assigned below keep their stored values.
            mg.ApiKeyParceiro = obj.ApiKeyParceiro;
            mg.Ativo = obj.Ativo;
            mg.CadastrarCatalogo = obj.CadastrarCatalogo;
            mg.CadastrarCuponsDescontoCatalogo = obj.CadastrarCuponsDescontoCatalogo;
            mg.CadastrarCuponsReaisCatalogo = obj.CadastrarCuponsReaisCatalogo;
            mg.Clientes = obj.Clientes;
            mg.Completo = obj.Completo;
            // The change timestamp comes from Util.DataHoraBrasilia and the change author from
            // obj.ResponsavelCadastro, so callers must put the editing user in that field.
            mg.DataAlteracao = Util.DataHoraBrasilia;
            mg.ResponsavelAlteracao = obj.ResponsavelCadastro;
            mg.DataInicioVenda = obj.DataInicioVenda;
            mg.Dominio = obj.Dominio;
            mg.Experiencia = obj.Experiencia;
            mg.LojaId = obj.LojaId;
            mg.MediaOuValorACalcularPontos = obj.MediaOuValorACalcularPontos;
            mg.Percentual = obj.Percentual;
            mg.Producao = obj.Producao;
            mg.ProdutoACadastrar = obj.ProdutoACadastrar;
            mg.SituacaoGerarPontos = obj.SituacaoGerarPontos;
            mg.StatusGerarPontos = obj.StatusGerarPontos;
            mg.SubdominioParceiro = obj.SubdominioParceiro;
            mg.TicketMedio = obj.TicketMedio;
            mg.TotalCliente = obj.TotalCliente;
            mg.ValorProdutoMaisVendido = obj.ValorProdutoMaisVendido;
            mg.ValorProdutoMenosVendido = obj.ValorProdutoMenosVendido;
            mg.Vendas = obj.Vendas;
            mg.XmlProduto = obj.XmlProduto;

            // The loaded entity is saved rather than obj, so only the copied fields and the audit
            // values change.
            _membroGrupoRepository.Atualizar(mg);
        }
    }
}
