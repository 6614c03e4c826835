/*
 * Widget implementation of IMembroClienteTipoService under Tipo "widget", reached through
 * MembroClienteService.Adicionar. AdicionarOuAtualizar validates the registration and loads the
 * existing member by normalized document, failing when none exists. It then copies the submitted
 * profile, contact, address and consent fields onto that record and saves everything with
 * AtualizarTodos.
 */
using System.Linq;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Validations;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;

namespace LordaVio.Shared.Domain.Application.MembrosCliente
{
    public class MembroClienteWidgetService : IMembroClienteTipoService
    {
        private readonly IMembroClienteRepository _membroClienteRepository;
        public MembroClienteWidgetService(IMembroClienteRepository membroClienteRepository)
        {
            _membroClienteRepository = membroClienteRepository;
        }

        public string Tipo => "widget";

        public MembroClientePostgreSql AdicionarOuAtualizar(MembroClientePostgreSql request)
        {
            MembroClienteValidation.ValidarCadastro(request);

            // Obter normalizes request.Documento in place, so the caller's request object changes
            // too.
            var resultado = Obter(request);
            Util.IsNullWithException(resultado, "Nenhum usuário encontrado, verifique os dados informados.");

            // Nome is built as PrimeiroNome, a space, then Sobrenome; a null part leaves a leading
            // or trailing space.
            resultado.Nome = request.PrimeiroNome + " " + request.Sobrenome;
            resultado.Sobrenome = request.Sobrenome;
            resultado.PrimeiroNome = request.PrimeiroNome;
            resultado.DataNascimento = request.DataNascimento;
            resultado.Sexo = request.Sexo;
            resultado.PreencherListarPorEmail(request.Email, request.Language);
            // With no Emails list, the list starts with the new email. If a list exists but lacks
            // the new email, it is replaced by a one-item list holding only that email, and
            // earlier entries are dropped.
            resultado.Emails = resultado.Emails ?? new[] { resultado.Email };
            if (!resultado.Emails.Any(x => x == resultado.Email))
            {
                resultado.Emails = new[] { resultado.Email };
            }
            resultado.Celular = request.Celular;
            resultado.Telefone = request.Telefone;
            // Perfil is forced to Cliente whatever the request holds.
            resultado.Perfil = SettingsEnum.Perfil.Cliente;
            resultado.Logradouro = request.Logradouro;
            resultado.Numero = request.Numero;
            resultado.Complemento = request.Complemento;
            resultado.Cidade = request.Cidade;
            resultado.Bairro = request.Bairro;
            resultado.Cep = request.Cep;
            resultado.Uf = request.Uf;

            resultado.AceitoReceberEmail = request.AceitoReceberEmail;
            resultado.AceitoReceberSMS = request.AceitoReceberSMS;
            resultado.DeAcordoComLgpd = request.DeAcordoComLgpd;
            resultado.AceitoRegulamento = request.AceitoRegulamento;
            // Both flags mark this save as a manual update made by the customer.
            resultado.AtualizadoManual = true;
            resultado.AtualizadoPorCliente = true;

            resultado.PreencherDataAlteracao();
            // The member's own document is recorded as the party responsible for the change.
            resultado.PreencherResponsavelAlteracao(request.Documento);
            resultado.PreencherSenha(request.Senha);

            _membroClienteRepository.AtualizarTodos(resultado);
            return resultado;
        }

        MembroClientePostgreSql Obter(MembroClientePostgreSql request)
        {
            request.Documento = !string.IsNullOrWhiteSpace(request.Documento) ? Util.ToReplaceCpfCnpj(request.Documento) : null;
            return _membroClienteRepository.ObterPor(request);
        }
    }
}
