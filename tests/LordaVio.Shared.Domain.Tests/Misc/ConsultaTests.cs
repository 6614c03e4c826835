/*
 * Tests the ZIP code service against a mocked cache repository and the company lookup against
 * PartnerStore. The ZIP tests check how text ZIP codes become numbers, how the cache is read page
 * by page, and what Adicionar adds before saving. The CNPJ tests seed registrations under CNPJs
 * unique to each run, then read them back or ask for ones that are missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data;
using LordaVio.Shared.Data.Partners.Outros.ReceitaWs.Models;
using LordaVio.Shared.Domain.Application.ReceitaWs;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Interfaces.Repositories.Mongo;
using LordaVio.Shared.Domain.Services;
using LordaVio.Shared.Packages.Common.Helpers;
using Moq;
using Xunit;

namespace LordaVio.Shared.Domain.Tests.Misc
{
    public class ConsultaTests
    {
        private readonly Mock<ICepRepository> _ceps = new Mock<ICepRepository>();

        [Fact]
        public void Cep_Listar_GivesTheStatesOfTheCepsInTheRange()
        {
            // The setup matches only a range of exactly 1000000 and 39999999: "01000-000" loses
            // its hyphen and leading zero, becoming 1000000.
            _ceps.Setup(x => x.Listar(It.Is<Cep>(c => c.ZipCodes.SequenceEqual(new long[] { 1000000, 39999999 })))).Returns(new List<Cep>
            {
                new Cep { ZipCode = 1001000, State = "SP" }, new Cep { ZipCode = 20040002, State = "RJ" }, new Cep { ZipCode = 1310100, State = "SP" }, new Cep { ZipCode = 30130010, State = "MG" }
            });

            var estados = new CepService(_ceps.Object).Listar("01000-000", "39999-999");

            // One state per first appearance, in order: the second SP row adds nothing.
            Assert.Equal(new[] { "SP", "RJ", "MG" }, estados);
        }

        [Fact]
        public void Cep_Listar_ReadsEveryPageOfTheCache()
        {
            // Pages are asked for by offset in steps of 1000.
            _ceps.Setup(x => x.Listar(It.IsAny<Cep>(), 0, 1000)).Returns(new List<Cep> { new Cep { ZipCode = 1 }, new Cep { ZipCode = 2 } });
            // The first page held only two rows, yet the service still asked for the next one, so
            // a short page does not end the reading.
            _ceps.Setup(x => x.Listar(It.IsAny<Cep>(), 1000, 1000)).Returns(new List<Cep> { new Cep { ZipCode = 3 } });
            // The empty page at offset 2000 is what stops the loop.
            _ceps.Setup(x => x.Listar(It.IsAny<Cep>(), 2000, 1000)).Returns(new List<Cep>());

            var ceps = new CepService(_ceps.Object).Listar();

            Assert.Equal(new long[] { 1, 2, 3 }, ceps.Select(x => x.ZipCode));
        }

        [Fact]
        public void Cep_IsFoundByItsDigitsAndStoredWithAnIdAndDate()
        {
            var endereco = new Cep { ZipCode = 1310100, Address = "Avenida Paulista" };
            _ceps.Setup(x => x.Obter(It.Is<Cep>(c => c.ZipCode == 1310100))).Returns(endereco);
            var servico = new CepService(_ceps.Object);

            // "01310-100" is looked up as the number 1310100.
            var achado = servico.Obter("01310-100");
            // "sem-guid" is not a Guid; the check below shows the saved Id is a new non-empty Guid
            // instead.
            servico.Adicionar(new Cep { ZipCode = 20040002, Id = "sem-guid" });
            // A Cep with nothing set is refused with an Exception.
            var erro = Assert.Throws<Exception>(() => servico.Adicionar(new Cep()));

            Assert.Same(endereco, achado);
            // Times.Once also shows that the refused call never reached the repository.
            _ceps.Verify(x => x.Adicionar(It.Is<Cep>(c => Guid.Parse(c.Id) != Guid.Empty && (Util.DataHoraBrasilia - c.DateRegister).TotalMinutes < 1)), Times.Once);
            Assert.Equal("Informe o CEP", erro.Message);
        }

        [Fact]
        public void Cnpj_Obter_GivesTheRegistrationOfEachCompany()
        {
            var empresas = new[] { ("11.222.333/0001-81", "Aurora Comércio Ltda", "SP"), ("44.555.666/0001-99", "Boreal Serviços SA", "RJ") };
            // Keeps each sample's punctuation but swaps in fresh digits through Unico.
            var cnpjs = empresas.Select(e => (Unico(e.Item1), e.Item2, e.Item3)).ToList();
            foreach (var (cnpj, nome, uf) in cnpjs)
            {
                // Each registration is filed under the CNPJ as ToReplaceCpfCnpj turns it, while
                // the service below is given the punctuated form.
                PartnerStore.Add("ReceitaWs", cnpj.ToReplaceCpfCnpj(), "companies", new ConsultarCnpjModel
                {
                    Status = "OK", Cnpj = cnpj, Nome = nome, Uf = uf, Billing = new BillingConsultarCnpjModel { Free = true },
                    Qsa = new[] { new QsaConsultarCnpjModel { Nome = "Sócia de " + nome, Qual = "49-Sócio-Administrador" } }
                });
            }

            var resultados = cnpjs.Select(c => new ConsultarCnpjSerivice().Obter(c.Item1)).ToList();

            for (var i = 0; i < cnpjs.Count; i++)
            {
                Assert.Equal(("OK", cnpjs[i].Item2, cnpjs[i].Item3, true), (resultados[i].Status, resultados[i].Nome, resultados[i].Uf, resultados[i].Billing.Free));
                Assert.Equal("Sócia de " + cnpjs[i].Item2, Assert.Single(resultados[i].Qsa).Nome);
                // IsValid is called on the result with the result itself as its argument.
                Assert.True(resultados[i].IsValid(resultados[i]));
            }
        }

        [Theory]
        [InlineData(null)]
        [InlineData("99.888.777/0001-66")]
        public void Cnpj_Obter_AnswersErrorForAnEmptyOrUnknownCnpj(string cnpj)
        {
            // Both null and a CNPJ that was never seeded lead here.
            var resultado = new ConsultarCnpjSerivice().Obter(cnpj);

            Assert.Equal("ERROR", resultado.Status);
            Assert.False(resultado.IsValid(resultado));
        }

        /// <summary>A CNPJ of this test alone: the given one's punctuation around digits taken from a new Guid.</summary>
        private static string Unico(string cnpj)
        {
            // At least 14 digits from a new Guid's hex, padded with '7' when the Guid has fewer.
            var digitos = new Queue<char>(string.Concat(Guid.NewGuid().ToString("N").Where(char.IsDigit)).PadRight(14, '7'));
            // Each digit of the given CNPJ is replaced by the next queued digit, and punctuation
            // stays; a 14-digit CNPJ uses 14 digits from the queue.
            return string.Concat(cnpj.Select(c => char.IsDigit(c) ? digitos.Dequeue() : c));
        }
    }
}
