/*
 * Builds a data-subject report of a person's loyalty member records across stores. Members are
 * fetched by CPF, CNPJ or email, and each member with a parseable store id is paired with its
 * store. For each pair, To appends one LgpdDadosLoja entry to a shared Lgpd result. An
 * unrecognised tipo returns the new Lgpd without adding any entry.
 */
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.Generico;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Packages.Common.Helpers;
using System;

namespace LordaVio.Shared.Domain.Services
{
    public class LgpdService : ILgpdService
    {
        private readonly IMembroClienteOldService _membroClienteService;
        private readonly ILojaOldService _lojaService;

        public LgpdService(
            IMembroClienteOldService membroClienteService,
            ILojaOldService lojaService)
        {
            _membroClienteService = membroClienteService;
            _lojaService = lojaService;
        }

        public Lgpd Listar(string tipo, string documento)
        {
            var lgpd = new Lgpd();

            // tipo is compared case-sensitively, so only the exact strings "cpf", "cnpj" and
            // "email" select a lookup, and at most one of the three branches runs.
            if(tipo == "cpf")
            {
                // The document goes through Util.ToReplaceCpfCnpj before the lookup rather than
                // being searched as typed.
                var documentoLimpo = Util.ToReplaceCpfCnpj(documento);

                var membros = _membroClienteService.ListarPor(documentoLimpo);

                foreach (var item in membros)
                {
                    // A null item or a null or malformed StoreId fails TryParse and leaves id as
                    // Guid.Empty, which the default check below skips, so such members are left
                    // out of the report.
                    Guid.TryParse(item?.StoreId, out Guid id);

                    if (id != default)
                    {
                        var loja = _lojaService.ObterPorId(id);

                        To(item, loja, lgpd);

                        Console.WriteLine($"{id}");
                    }
                }
            }

            if (tipo == "cnpj")
            {
                var documentoLimpo = Util.ToReplaceCpfCnpj(documento);

                var membros = _membroClienteService.ListarPorCnpj(documentoLimpo);

                foreach (var item in membros)
                {
                    Guid.TryParse(item?.StoreId, out Guid id);

                    if (id != default)
                    {
                        var loja = _lojaService.ObterPorId(id);

                        To(item, loja, lgpd);
                    }
                }
            }


            if (tipo == "email")
            {
                // The email is lower-cased for the lookup, and a null documento stays null through
                // the null-conditional.
                var membros = _membroClienteService.ListarPorEmail(documento?.ToLower());

                foreach (var item in membros)
                {
                    Guid.TryParse(item?.StoreId, out Guid id);

                    if (id != default)
                    {
                        var loja = _lojaService.ObterPorId(id);

                        To(item, loja, lgpd);

                        Console.WriteLine($"{id}");
                    }
                }
            }

            return lgpd;
        }

        /// <summary>
        /// Mutates lgpd by appending to its list and returns the same instance; callers ignore the
        /// return value.
        /// </summary>
        private Lgpd To(MembroCliente item, Loja loja, Lgpd lgpd) 
        {
            // Sex code 1 maps to Masculino, 2 maps to Feminino and any other value maps to Não
            // informado.
            var sex = "Não informado";

            if (item.Sex == 2)
            {
                sex = "Feminino";
            }

            if (item.Sex == 1)
            {
                sex = "Masculino";
            }

            // A null loja leaves CompanyName, CnpjCompany and StoreId null, and the interpolated
            // company name in Note becomes an empty string.
            lgpd.LgpdDadosLoja.Add(new LgpdDadosLoja() 
            { 
                Firstname = item.Firstname,
                Lastname = item.Lastname,
                Document = item.Document,
                Telephone = item.Telephone,
                Cellphone = item.Cellphone,
                Address = item.Address,
                Birthdate = item.Birthdate,
                Longitude = item.Longitude,
                City = item.City,
                Complement = item.Complement,
                District = item.District,
                Email = item.Email,
                IAcceptRegulation = item.IAcceptRegulation,
                IAgreeToReceiveEmail = item.IAgreeToReceiveEmail,
                IAgreeToReceiveSms = item.IAgreeToReceiveSms,
                Latitude = item.Latitude,
                Branch = item.Branch,
                Name = item.Name,
                Number = item.Number,
                Sex = sex,
                State = item.State,
                ZipCode = item.ZipCode,
                CompanyName = loja?.RazaoSocial,
                CnpjCompany = loja?.Cnpj,
                StoreId = loja?.Id.ToString(),
                Note = $"Seus dados cadastrados para a loja {loja?.RazaoSocial}, são estes. " +
                        $"Seu cadastro realizado na LordaVio, porque esta loja loja utiliza ou utilizou nosso programa de fidelidade e como cliente da marca, automaticamente você passou a fazer parte do programa."
            });

            return lgpd;
        }
    }
}
