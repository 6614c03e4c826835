/*
 * Groups into one BaseSqlServer record, for a MembroPaiId, the store identity, partner subdomain
 * and key, point amounts, recipient contact fields and template texts and colours. It has no
 * logic, so every string starts as null and both point amounts as 0 until set.
 */
using System;

namespace LordaVio.Shared.Domain.Entities
{
    public class DadosParaEnvioEmail : BaseSqlServer
    {
        public Guid MembroPaiId { get; set; }
        public string RazaoSocial { get; set; }
        public string Logo { get; set; }
        public string MinhaLoja { get; set; }
        public string Dominio { get; set; }
        public string SubdominioParceiro { get; set; }
        public string ApiKeyParceiro { get; set; }
        public decimal PontosPorCadastro { get; set; }
        public decimal PontosPorAniversario { get; set; }

        public string Celular { get; set; }
        public string Email { get; set; }
        public string Grupo { get; set; }
        public string Contato { get; set; }

        /// <summary>
        /// Defaults to false, so an instance that never sets it reports its template as not active.
        /// </summary>
        public bool TemplateAtivo { get; set; }
        public string Titulo { get; set; }
        public string Corpo { get; set; }
        public string Conteudo { get; set; }
        public string NomePrograma { get; set; }
        public string IconeBotao { get; set; }
        public string NomeBotao { get; set; }
        public string Color { get; set; }
        public string Background { get; set; }
        public string NomePontos { get; set; }
    }
}
