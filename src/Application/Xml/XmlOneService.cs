/*
 * Turns a product feed in integracao.XmlProduto, parsed as XmlOneModel, into reward view models
 * under Tipo "one". Each entry is activated only when it is listed in ProdutoACadastrar and
 * available. Entries are deduplicated against the caller's list by Sku and ProductCode, and the
 * result keeps only active, named entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.Common.Xml;

namespace LordaVio.Shared.Domain.Application.Xml
{
    public class XmlOneService : IXmlFullService
    {
        public string Tipo => "one";

        public List<PremioViewModel> LerXml(IntegracaoPostgreSql integracao, RegrasPostgreSql regras
            , List<PremioViewModel> listaPremio, Guid groupPartnerId)
        {
            return Xml(Util.ReadXml<XmlOneModel>(integracao.XmlProduto)
                , integracao, regras, listaPremio, groupPartnerId);
        }

        private List<PremioViewModel> Xml(XmlOneModel premios, IntegracaoPostgreSql integracao
            , RegrasPostgreSql regras, List<PremioViewModel> listaPremio, Guid groupPartnerId)
        {
            var produtosCadastrar = new List<string>(0);
            if (!string.IsNullOrWhiteSpace(integracao.ProdutoACadastrar))
            {
                // Spaces and newlines are removed before splitting on commas, so "A1, B2,\nC3"
                // yields A1, B2 and C3.
                produtosCadastrar = integracao.ProdutoACadastrar.Replace(" ", "").Replace("\n", "").Split(',').ToList();
            }

            foreach (var premio in premios.entry)
            {
                // An entry counts as listed when either its id or its sku appears in that list.
                var produtoCadastrar = produtosCadastrar.Any(x => x == premio.id || x == premio.sku);
                if (string.IsNullOrWhiteSpace(premio.image_link))
                {
                    premio.image_link = Settings.SemImagem;
                }

                // Availability accepts exactly "in stock" or "disponível"; any other value
                // deactivates a listed entry.
                if (produtoCadastrar && premio.availability != "in stock" && premio.availability != "disponível")
                {
                    produtoCadastrar = false;
                }

                // For a/b/c.jpg, the last segment c.jpg goes to Image, and the remaining a/b/ goes
                // to Extension only if it contains a dot.
                var extension = premio.image_link.Split('/')[premio.image_link.Split('/').Length - 1];
                var url = premio.image_link.Replace(extension, "");
                var images = new KeyValuePair<string, string>(url, extension);

                // Price prefers sale_price whenever it is not null. Sku takes the feed's sku and
                // ProductCode its id, whatever the partner group.
                var resultPremio = new PremioViewModel
                {
                    Id = Guid.NewGuid(),
                    AccountManager = integracao.MembroPaiId.ToString(),
                    CategoryAwardId = Settings.PremioCategoriaIdOutros,
                    Image = images.Value,
                    Extension = !string.IsNullOrWhiteSpace(images.Key) && images.Key.Contains(".") ? images.Key : null,
                    Price = premio.sale_price == null ? premio.price : premio.sale_price,
                    Name = premio.title,
                    NameUsa = premio.title,
                    Description = premio.summary,
                    DescriptionUsa = premio.summary,
                    Sku = premio.sku,
                    ProductCode = premio.id,
                    StoreId = integracao.MembroPaiId,
                    DateRegister = Util.DataHoraBrasilia,
                    Active = produtoCadastrar,
                    Gift = integracao.Presente,
                    ExternalProduct = true,
                    Visible = false,
                    Highlighted = false,
                    UpdatingManually = false,
                    Grid = new List<GradePremioViewModel>(0),
                    UrlImage = premio.image_link
                };

                resultPremio.PreencherPontos(regras, resultPremio);

                // Existing entries with the same Sku and ProductCode win, and new ones are
                // appended to the caller's list itself.
                if (!listaPremio.Any(x => x.Sku == resultPremio.Sku && x.ProductCode == resultPremio.ProductCode))
                {
                    listaPremio.Add(resultPremio);
                }
            }

            // The returned list drops inactive or unnamed entries, including any the caller passed
            // in.
            listaPremio = listaPremio.Where(x => x.Active && !string.IsNullOrWhiteSpace(x.Name)).ToList();

            return listaPremio;
        }
    }
}
