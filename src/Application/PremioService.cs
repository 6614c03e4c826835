/*
 * Creates, updates, lists and reads reward records, and turns a store's configured product XML
 * feed into reward view models. Each write copies a `PremioViewModel` onto a `PremioPostgreSql`
 * entity, fills its grid through `PreencherGrade`, and passes it to `IPremioRepository.Adicionar`;
 * the main write paths validate the entity first. The list methods share one shape: normalise
 * paging on the view model, query the repository with a filter entity, rewrite each row's image
 * and result fields, then wrap the rows with the limit and offset in a `Resultado`. The XML paths
 * look up the store's integration by store and partner group, parse its `XmlProduto`, and keep
 * only items whose id appears in the integration's comma-separated `ProdutoACadastrar` list and
 * whose availability marks them in stock.
 */
using LordaVio.Shared.Domain.Entities.Generico;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Validations.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.Common.Models;
using LordaVio.Shared.Packages.Common.Xml;
using LordaVio.Shared.Packages.Common.Xml.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using rssChannel = LordaVio.Shared.Packages.Common.Xml.Helpers.rssChannel;
using rssChannelItem = LordaVio.Shared.Packages.Common.Xml.Helpers.rssChannelItem;

namespace LordaVio.Shared.Domain.Application
{
	public class PremioService : BaseService, IPremioService
	{
		private readonly IPremioRepository _premioRepository;
		/// <summary>
		/// Unlike the repository above, these three dependencies are not readonly, though the shown
		/// code only assigns them in the constructor.
		/// </summary>
		private IIntegracaoRepository _integracaoRepository;
		private IRegrasService _regrasService;
		private IXmlService _xmlService;

		public PremioService(IPremioRepository premioRepository, IIntegracaoRepository integracaoRepository, IRegrasService regrasService, IXmlService xmlService)
		{
			_premioRepository = premioRepository;
			_integracaoRepository = integracaoRepository;
			_regrasService = regrasService;
			_xmlService = xmlService;
		}

        #region Migração
        /// <summary>
        /// Sends a partial entity carrying only Id and Imagem, so the repository's
        /// `AtualizarImagem` must locate the row by Id and touch just the image.
        /// </summary>
        [Obsolete("Remover após migração")]
        public void AtualizarImagem(PremioViewModel obj)
        {
            _premioRepository.AtualizarImagem(new PremioPostgreSql
            {
                Id = obj.Id,
                Imagem = obj.Image
            });
        }
		/// <summary>
		/// Unlike `Adicionar`, this copies Id, registration and change dates and the change author
		/// straight from the view model and skips validation, so migrated rows keep their source
		/// identity and audit values.
		/// </summary>
		[Obsolete("Remover após migração")]
		public void Migrar(PremioViewModel obj)
		{
			var resultado = new PremioPostgreSql
			{
				PremioCategoriaId = obj.CategoryAwardId,
				Ativo = obj.Active,
				CodigoProduto = obj.ProductCode,
				Id = obj.Id,
				DataAlteracao = obj.DataChange,
				ResponsavelAlteracao = obj.ResponsibleForChange,
				DataCadastro = obj.DateRegister,
				Imagem = obj.Image,
				Cupom = obj.Coupon,
				AtualizandoManualmente = obj.UpdatingManually,
				Descricao = obj.Description,
				DescricaoUsa = obj.DescriptionUsa,
				EmDestaque = obj.Highlighted,
				MembroPaiId = obj.StoreId,
				Nome = obj.Name,
				NomeUsa = obj.NameUsa,
				Percentual = obj.Percent,
				OutroTipo = obj.OtherType,
				ResponsavelCadastro = obj.AccountManager,
				Pontos = obj.Point,
				Sku = obj.Sku,
				ProdutoExterno = obj.ExternalProduct,
				ValorCupom = obj.ValueCoupon,
				TituloTag = obj.TitleTag,
				TituloTagUsa = obj.TitleTagUsa,
				Visivel = obj.Visible,
				DescricaoTag = obj.DescriptionTag,
				DescricaoTagUsa = obj.DescriptionTagUsa,
				MetaTag = obj.MetaTag,
				MetaTagUsa = obj.MetaTagUsa,
				Presente = obj.Gift,
				GradeResultado = obj.Grid.Select(grade => new GradePremioPostgreSql
				{
					Ativo = grade.Active,
					Descricao = grade.Description,
					Nome = grade.Name,
					Tipo = grade.Type,
					Valor = grade.Value,
					Variavel = grade.Variable.Select(variavel => new VariavelGradePremioPostgreSql
					{
						Ativo = variavel.Active,
						Nome = variavel.Name,
						Tipo = variavel.Type,
						Valor = variavel.Value
					})
				})
			};

			_premioRepository.Adicionar(resultado);
		} 
		#endregion

		/// <summary>
		/// Builds a cashback reward in the fixed category from `Util.AwardCashbackId()`, always
		/// active, coupon-based, hidden and with no SKU or product code, and returns the new Guid
		/// so the caller can reference the stored record.
		/// </summary>
		public Guid AdicionarCashback(PremioViewModel obj)
		{
			var resultado = new PremioPostgreSql
			{
				PremioCategoriaId = Util.AwardCashbackId(),
				Ativo = true,
				CodigoProduto = null,
				Id = Guid.NewGuid(),
				Cupom = true,
				Descricao = obj.Description,
				Presente = obj.Gift,
				EmDestaque = false,
				MembroPaiId = obj.StoreId,
				Nome = obj.Name,
				Percentual = obj.Percent,
				OutroTipo = obj.OtherType,
				ResponsavelCadastro = obj.AccountManager,
				Pontos = obj.Point,
				Sku = null,
				ProdutoExterno = false,
				ValorCupom = obj.ValueCoupon,
				TituloTag = null,
				Visivel = false,
				DescricaoTag = null,
				MetaTag = null,
				GradeResultado = new List<GradePremioPostgreSql>(0)
			};

			// The entity is passed to its own `PreencherGrade` after the empty grid list is set,
			// so any default grid rows come from that method rather than from the view model.
			resultado.PreencherGrade(resultado);
			_premioRepository.Adicionar(resultado);

			return resultado.Id;
		}

		/// <summary>
		/// Upserts by key: an existing reward for the same Id and store is reused and overwritten,
		/// otherwise a new entity with a fresh Guid is built; either way it goes through validation
		/// and `Adicionar`.
		/// </summary>
		public void Adicionar(PremioViewModel obj)
		{
			// Lookup uses both `obj.Id` and `obj.StoreId`, so an Id belonging to another store
			// produces a new record instead of overwriting.
			var resultado = ObterId(obj);

			// After this coalesce `resultado` is non-null, so the block below runs for new and
			// existing records alike.
			resultado = resultado ?? new PremioPostgreSql
			{
				PremioCategoriaId = obj.CategoryAwardId,
				Ativo = obj.Active,
				CodigoProduto = obj.ProductCode,
				Id = Guid.NewGuid(),
				Cupom = obj.Coupon,
				Descricao = obj.Description,
				DescricaoUsa = obj.DescriptionUsa,
				EmDestaque = obj.Highlighted,
				MembroPaiId = obj.StoreId,
				Nome = obj.Name,
				NomeUsa = obj.NameUsa,
				Percentual = obj.Percent,
				OutroTipo = obj.OtherType,
				ResponsavelCadastro = obj.AccountManager,
				Pontos = obj.Point,
				Sku = obj.Sku,
				ProdutoExterno = obj.ExternalProduct,
				ValorCupom = obj.ValueCoupon,
				TituloTag = obj.TitleTag,
				TituloTagUsa = obj.TitleTagUsa,
				Visivel = obj.Visible,
				DescricaoTag = obj.DescriptionTag,
				Nivel = obj.Level,
				DescricaoTagUsa = obj.DescriptionTagUsa,
				MetaTag = obj.MetaTag,
				MetaTagUsa = obj.MetaTagUsa,
				Imagem = obj.Image,
				Presente = obj.Gift,
				AtualizandoManualmente = obj.UpdatingManually,
				GradeResultado = obj.Grid.Select(grade => new GradePremioPostgreSql
				{
					Ativo = grade.Active,
					Descricao = grade.Description,
					Nome = grade.Name,
					Tipo = grade.Type,
					Valor = grade.Value,
					Variavel = grade.Variable.Select(variavel => new VariavelGradePremioPostgreSql
					{
						Ativo = variavel.Active,
						Nome = variavel.Name,
						Tipo = variavel.Type,
						Valor = variavel.Value
					})
				})
			};

			// Reapplies the view-model fields, sets `DataAlteracao` to Brasília time and records
			// `AccountManager` as the change author, even on a record just created above.
			if (resultado != null)
			{
				resultado.PremioCategoriaId = obj.CategoryAwardId;
				resultado.Ativo = obj.Active;
				resultado.CodigoProduto = obj.ProductCode;
				resultado.Cupom = obj.Coupon;
				resultado.DataAlteracao = Util.DataHoraBrasilia;
				resultado.Descricao = obj.Description;
				resultado.DescricaoUsa = obj.DescriptionUsa;
				resultado.EmDestaque = obj.Highlighted;
				resultado.MembroPaiId = obj.StoreId;
				resultado.Nome = obj.Name;
				resultado.NomeUsa = obj.NameUsa;
				resultado.Nivel = obj.Level;
				resultado.Percentual = obj.Percent;
				resultado.OutroTipo = obj.OtherType;
				resultado.ResponsavelAlteracao = obj.AccountManager;
				resultado.Pontos = obj.Point;
				resultado.Sku = obj.Sku;
				resultado.MetaTag = obj.MetaTag;
				resultado.MetaTagUsa = obj.MetaTagUsa;
				resultado.DescricaoTag = obj.DescriptionTag;
				resultado.DescricaoTagUsa = obj.DescriptionTagUsa;
				resultado.TituloTag = obj.TitleTag;
				resultado.TituloTagUsa = obj.TitleTagUsa;
				resultado.ValorCupom = obj.ValueCoupon;
				resultado.ProdutoExterno = obj.ExternalProduct;
				resultado.Visivel = obj.Visible;
				resultado.AtualizandoManualmente = obj.UpdatingManually;
				resultado.Presente = obj.Gift;
				// The grid is replaced wholesale from `obj.Grid`; rows absent from the request are
				// dropped from the entity. The Select is lazy and is enumerated when the grid or
				// repository reads it.
				resultado.GradeResultado = obj.Grid.Select(grid => new GradePremioPostgreSql
				{
					Ativo = grid.Active,
					Descricao = grid.Description,
					Nome = grid.Name,
					Tipo = grid.Type,
					Valor = grid.Value,
					Variavel = grid.Variable.Select(variable => new VariavelGradePremioPostgreSql
					{
						Ativo = variable.Active,
						Nome = variable.Name,
						Tipo = variable.Type,
						Valor = variable.Value
					})
				});
			}

			// Runs after the grid is replaced so that whatever `PreencherGrade` adds is based on
			// the final grid.
			resultado.PreencherGrade(resultado);

			// A non-blank `obj.Image` is treated as file content to upload; an empty value keeps
			// the entity's current Imagem.
			if (!string.IsNullOrWhiteSpace(obj.Image))
			{
				try
				{
					// The upload name is a new Guid with dashes removed and lowercased, giving 32
					// hex characters, so uploads never reuse a name.
					var nameNew = $"{Guid.NewGuid().ToString().Replace("-", "")}".ToLower();
					// Files go under the store's `award` virtual path on the CDN, and the HTTPS
					// URL it returns replaces Imagem.
					var url = _cdnsClient.Post(new CdnsModels { Name = nameNew, Path = Settings.File.CaminhoVirtualCdn(obj.StoreId, "award"), Extension = obj.Extension, Content = obj.Image });
					resultado.Imagem = url.Https;
				}
				catch (Exception ex)
				{
					// An upload failure is only written to the console; the save still proceeds,
					// with Imagem keeping whatever value it had before the upload.
					Console.WriteLine(ex.Message);
				}
			}

			// Validation runs after every field, grid and image change, just before persistence,
			// so it sees the final entity.
			PremioPostgreSqlValidation.Validar(resultado);
			_premioRepository.Adicionar(resultado);
		}

		/// <summary>
		/// Filters on store, names, category, active flag, level, visibility and coupon; each
		/// returned row's Imagem is rewritten and its result fields are filled before paging
		/// metadata is attached.
		/// </summary>
		public Resultado Listar(PremioViewModel obj)
		{
			// Normalises Limit and Offset on the view model first; the same values go both to the
			// query and into the returned `Resultado`.
			obj.PreencherLimit(obj);

			var resultado = _premioRepository.Listar(new PremioPostgreSql
			{
				MembroPaiId = obj.StoreId,
				Nome = obj.Name,
				NomeUsa = obj.NameUsa,
				PremioCategoriaId = obj.CategoryAwardId,
				Ativo = obj.Active,
				Nivel = obj.Level,
				Visivel = obj.Visible,
				Cupom = obj.Coupon,
				Offset = obj.Offset,
				Limit = obj.Limit
			});

			// Rows are mutated in place, so the list handed to `Resultado` carries the rewritten
			// images.
			foreach (var x in resultado)
			{
				x.Imagem = PreencherImagem(x.Imagem);
				x.PreencherResultado(x);
			}

			return new Resultado(resultado, obj.Limit, obj.Offset);
		}

		/// <summary>
		/// Narrower query by store, category and level only, through the repository's
		/// `ListarPorMembroPaiId`.
		/// </summary>
		public Resultado ListarPorMembroPaiId(PremioViewModel obj)
		{
			obj.PreencherLimit(obj);

			var resultado = _premioRepository.ListarPorMembroPaiId(new PremioPostgreSql
			{
				MembroPaiId = obj.StoreId,
				PremioCategoriaId = obj.CategoryAwardId,
				Nivel = obj.Level,
				Offset = obj.Offset,
				Limit = obj.Limit
			});

			foreach (var x in resultado)
			{
				x.Imagem = PreencherImagem(x.Imagem);
				x.PreencherResultado(x);
			}

			return new Resultado(resultado, obj.Limit, obj.Offset);
		}

		/// <summary>
		/// Same paging flow as `Listar`, but against the repository's redemption listing, filtered
		/// by store, names and level.
		/// </summary>
		public Resultado ListarParaResgate(PremioViewModel obj)
		{
			obj.PreencherLimit(obj);

			var resultado = _premioRepository.ListarParaResgate(new PremioPostgreSql
			{
				MembroPaiId = obj.StoreId,
				Nome = obj.Name,
				NomeUsa = obj.NameUsa,
				Nivel = obj.Level,
				Offset = obj.Offset,
				Limit = obj.Limit
			});

			foreach (var x in resultado)
			{
				x.Imagem = PreencherImagem(x.Imagem);
				x.PreencherResultado(x);
			}

			return new Resultado(resultado, obj.Limit, obj.Offset);
		}

		/// <summary>
		/// Calls the same repository `Listar` as above but sends no Ativo filter, so the active
		/// flag is left to whatever the entity's default means to the repository.
		/// </summary>
		public Resultado ListarPor(PremioViewModel obj)
		{
			obj.PreencherLimit(obj);

			var resultado = _premioRepository.Listar(new PremioPostgreSql
			{
				MembroPaiId = obj.StoreId,
				PremioCategoriaId = obj.CategoryAwardId,
				Nome = obj.Name,
				NomeUsa = obj.NameUsa,
				Visivel = obj.Visible,
				Nivel = obj.Level,
				Cupom = obj.Coupon,
				Offset = obj.Offset,
				Limit = obj.Limit
			});

			foreach (var x in resultado)
			{
				x.Imagem = PreencherImagem(x.Imagem);
				x.PreencherResultado(x);
			}

			return new Resultado(resultado, obj.Limit, obj.Offset);
		}

		/// <summary>
		/// Only `MembroPaiId` is forwarded; any other field on `obj` is ignored by the summary
		/// query.
		/// </summary>
		public VerificacaoPremiosViewModel ResumoDosPremios(PremioPostgreSql obj)
		{
			var resultado = _premioRepository.ResumoDosPremios(new PremioPostgreSql
			{
				MembroPaiId = obj.MembroPaiId,
			});

			return resultado;
		}

		/// <summary>
		/// Looks up by Id alone, with no store filter; a missing record returns null without
		/// calling `PreencherResultado`.
		/// </summary>
		public PremioPostgreSql Obter(Guid id)
		{
			var resultado = _premioRepository.ObterId(new PremioPostgreSql
			{
				Id = id
			});

			resultado?.PreencherResultado(resultado);

			return resultado;
		}

		/// <summary>
		/// Returns the active reward for an Id and store, reading only the requested columns.
		/// </summary>
		public PremioPostgreSql ObterAtivoPor(PremioViewModel obj)
		{
			// A null `Fields` becomes "*", so the repository selects every column by default.
			obj.Fields = Util.IsNull(obj.Fields) ? "*" : obj.Fields;

			var resultado = _premioRepository.ObterAtivoPor(new PremioPostgreSql
			{
				Id = obj.Id,
				MembroPaiId = obj.StoreId,
				Campos = obj.Fields
			});

			resultado?.PreencherResultado(resultado);
			if (resultado != null)
			{
				// When no SKU is stored the product code is exposed as the SKU, so callers always
				// read one identifier from `Sku` if either exists.
				resultado.Sku = Util.IsNull(resultado.Sku) ? resultado.CodigoProduto : resultado.Sku;
			}

			return resultado;
		}

		/// <summary>
		/// Store-scoped lookup also used by `Adicionar` to decide between update and insert.
		/// </summary>
		public PremioPostgreSql ObterId(PremioViewModel obj)
		{
			var resultado = _premioRepository.ObterId(new PremioPostgreSql
			{
				Id = obj.Id,
				MembroPaiId = obj.StoreId
			});

			resultado?.PreencherResultado(resultado);

			return resultado;
		}

		/// <summary>
		/// Deactivates a store's rewards in one category through the repository; the flag is
		/// forwarded for the repository to record.
		/// </summary>
		public void InativarPremios(Guid storeId, Guid categoryAwardId, bool atualizandoManualmente = false)
		{
			_premioRepository.Inativar(storeId, categoryAwardId, atualizandoManualmente);
		}

		/// <summary>
		/// Throws when the store has no integration for this partner group.
		/// </summary>
		public XmlDefaultModel LerERetornarItensDoXml(Guid storeId, Guid groupPartnerId)
		{
			var integracao = new IntegracaoPostgreSql
			{
				MembroPaiId = storeId,
				GrupoParceiroId = groupPartnerId
			};

			var integracaoGet = _integracaoRepository.Obter(integracao);

			if (integracaoGet == null)
			{
				throw new Exception("Integração não configurada");
			}

			// First tries the default RSS shape.
			var premios = Util.ReadXml<XmlDefaultModel>(integracaoGet.XmlProduto);

			// Falls back when the parse yields no channel, no items, or only items with blank
			// titles. For example, a feed whose element names do not match the default model can
			// parse with every title null and trigger the second parse.
			if ((premios is null || premios.channel is null || premios.channel.item is null || !premios.channel.item.Any(x => !string.IsNullOrWhiteSpace(x.title))))
			{
				var xml = Util.ReadXml<XmlModel>(integracaoGet.XmlProduto);

				premios = new XmlDefaultModel
				{
					version = xml.version,
					channel = new rssChannel
					{
						description = xml.channel.description,
						link = xml.channel.link,
						title = xml.channel.title,
						item = new rssChannelItem[0]
					}
				};

				// Copies the nine shared fields from each alternative item into the default item
				// type so callers receive one model shape.
				var itens = new List<rssChannelItem>(0);
				
				foreach(var x in xml.channel.item)
				{
					itens.Add(new rssChannelItem {
						availability = x.availability,
						condition = x.condition,
						description = x.description,
						id = x.id,
						image_link = x.image_link,
						identifier_exists = x.identifier_exists,
						link = x.link,
						price = x.price,
						title = x.title
					});
				}

				// Replaces the empty placeholder array set above with the converted items.
				premios.channel.item = itens.ToArray();
			}

			return premios;
		}

		/// <summary>
		/// Parses a caller-supplied XML string directly, with no integration lookup or fallback
		/// shape.
		/// </summary>
		public XmlDefaultModel LerERetornarItensDoXml(string xmlProduto)
		{
			return Util.ReadXml<XmlDefaultModel>(xmlProduto);
		}

		/// <summary>
		/// Parses the Google Shopping entry-based layout into `XmlOneModel`.
		/// </summary>
		public XmlOneModel LerERetornarItensDoXmlGoogleShopping(string xmlProduto)
		{
			return Util.ReadXml<XmlOneModel>(xmlProduto);
		}

		/// <summary>
		/// Checks in order that the integration exists, its XML is non-blank and the store's ADM
		/// rules are configured, throwing a distinct message for each, before delegating parsing to
		/// the XML service.
		/// </summary>
		public IList<PremioViewModel> LerXml(Guid storeId, Guid groupPartnerId)
		{
			var integracao = new IntegracaoPostgreSql
			{
				MembroPaiId = storeId,
				GrupoParceiroId = groupPartnerId
			};

			var integracaoGet = _integracaoRepository.Obter(integracao);

			if (integracaoGet == null)
			{
				throw new Exception("Integração não configurada");
			}

			if (string.IsNullOrWhiteSpace(integracaoGet.XmlProduto))
			{
				throw new Exception("XML inválido");
            }

            var regras = _regrasService.Obter(new RegraViewModel { StoreId = storeId, App = Packages.Common.Enums.SettingsEnum.App.ADM });

			if (regras.Regras == null)
			{
				throw new Exception("Regra básica não configurada");
			}

			var resultado = new List<PremioViewModel>();
			// A new empty list is handed in for the XML service to fill and return.
			return _xmlService.LerXml(integracaoGet, regras, resultado, groupPartnerId);
		}

		/// <summary>
		/// Converts Google Shopping entries into reward view models and returns only the active
		/// ones.
		/// </summary>
		private List<PremioViewModel> Xml(XmlOneModel premios, IntegracaoPostgreSql integracao, RegrasPostgreSql regras, List<PremioViewModel> listaPremio, Guid groupPartnerId)
		{
			var listaProdutos = new List<string>(0);

			if (!string.IsNullOrWhiteSpace(integracao.ProdutoACadastrar))
			{
				// Spaces and newlines are removed before splitting, so "A1, B2,\nC3" becomes
				// ["A1","B2","C3"]. A line break with no comma before it joins two codes, for
				// example "A1\nB2" becomes "A1B2".
				listaProdutos = integracao.ProdutoACadastrar.Replace(" ", "").Replace("\n", "").Split(',').ToList();
			}

			foreach (var premio in premios.entry)
			{
				// An entry is wanted if its id or its sku matches a listed code exactly.
				var ativo = listaProdutos.Any(x => x == premio.id || x == premio.sku);

				if (string.IsNullOrWhiteSpace(premio.image_link))
				{
					premio.image_link = Settings.SemImagem;
				}

				// Only "in stock" or "disponível" keep a wanted entry active; the comparison is
				// exact and case-sensitive.
				if (ativo && (premio.availability != "in stock" && premio.availability != "disponível"))
				{
					ativo = false;
				}

				var totalStr = premio.image_link.Split('/')[premio.image_link.Split('/').Length - 1];
				var totalCaminho = premio.image_link.Replace(totalStr, "");

				var image = new KeyValuePair<string, string>(totalCaminho, totalStr);

				var resultPremio = new PremioViewModel
				{
					Id = Guid.NewGuid(),
					AccountManager = integracao.MembroPaiId.ToString(),
					CategoryAwardId = Settings.PremioCategoriaIdOutros,
					Image = image.Value,
					Extension = !string.IsNullOrWhiteSpace(image.Key) && image.Key.Contains(".") ? image.Key : null,
					Price = premio.sale_price == null ? premio.price : premio.sale_price,
					Name = premio.title,
					NameUsa = premio.title,
					Description = premio.summary,
					DescriptionUsa = premio.summary,
					Sku = premio.sku,
					ProductCode = premio.id,
					StoreId = integracao.MembroPaiId,
					DateRegister = Util.DataHoraBrasilia,
					Active = ativo,
					Gift = integracao.Presente,
					ExternalProduct = true,
					Visible = false,
					Highlighted = false,
					UpdatingManually = false,
					Grid = new List<GradePremioViewModel>(0),
					UrlImage = premio.image_link
				};

				// Points are derived from the rules and this view model's values.
				resultPremio.PreencherPontos(regras, resultPremio);

				// Duplicates by Sku and ProductCode are skipped. This check runs before the active
				// filter, so an inactive first occurrence blocks a later active one.
				if (!listaPremio.Any(x => x.Sku == resultPremio.Sku && x.ProductCode == resultPremio.ProductCode))
				{
					listaPremio.Add(resultPremio);
				}
			}

			listaPremio = listaPremio.Where(x => x.Active).ToList();

			return listaPremio;
		}

		/// <summary>
		/// Same conversion for the default RSS items, with differences in matching, availability
		/// and product code.
		/// </summary>
		private List<PremioViewModel> Xml(XmlDefaultModel premios, IntegracaoPostgreSql integracao, RegrasPostgreSql regras, List<PremioViewModel> listaPremio, Guid groupPartnerId)
		{
			var listaProdutos = new List<string>(0);

			if (!string.IsNullOrWhiteSpace(integracao.ProdutoACadastrar))
			{
				listaProdutos = integracao.ProdutoACadastrar.Replace(" ", "").Replace("\n", "").Split(',').ToList();
			}

			foreach (var premio in premios.channel.item)
			{
				// Here only the item id is matched against the list, and the id also becomes the
				// Sku.
				var ativo = listaProdutos.Any(x => x == premio.id);

				if (string.IsNullOrWhiteSpace(premio.image_link))
				{
					premio.image_link = Settings.SemImagem;
				}

				// Only the exact string "in stock" counts as available in this format.
				if (ativo && premio.availability != "in stock")
				{
					ativo = false;
				}

				var totalStr = premio.image_link.Split('/')[premio.image_link.Split('/').Length - 1];
				var totalCaminho = premio.image_link.Replace(totalStr, "");

				var image = new KeyValuePair<string, string>(totalCaminho, totalStr);
				// For the two partner groups named here the product code is the item group id, so
				// variants of one product share a code; other groups use the item id.
				var productCode = groupPartnerId == Settings.GrupoParceiroDoocaId || groupPartnerId == Settings.GrupoParceiroNuvemId ? premio.item_group_id : premio.id;

				var resultPremio = new PremioViewModel
				{
					Id = Guid.NewGuid(),
					AccountManager = integracao.MembroPaiId.ToString(),
					CategoryAwardId = Settings.PremioCategoriaIdOutros,
					Image = image.Value,
					Extension = !string.IsNullOrWhiteSpace(image.Key) && image.Key.Contains(".") ? image.Key : null,
					Price = premio.price,
					Name = premio.title,
					NameUsa = premio.title,
					Description = premio.description,
					DescriptionUsa = premio.description,
					Sku = premio.id,
					ProductCode = productCode,
					StoreId = integracao.MembroPaiId,
					DateRegister = Util.DataHoraBrasilia,
					Active = ativo,
					Gift = integracao.Presente,
					ExternalProduct = true,
					Visible = false,
					Highlighted = false,
					UpdatingManually = false,
					Grid = new List<GradePremioViewModel>(0),
					UrlImage = premio.image_link
				};

				resultPremio.PreencherPontos(regras, resultPremio);

				if (!listaPremio.Any(x => x.Sku == resultPremio.Sku && x.ProductCode == resultPremio.ProductCode))
				{
					listaPremio.Add(resultPremio);
				}
			}

			listaPremio = listaPremio.Where(x => x.Active).ToList();
			return listaPremio;
		}

		/// <summary>
		/// Persists one reward produced from XML. It requires rules with a non-zero conversion
		/// percentage, because points are recomputed from them.
		/// </summary>
		public void AdicionarPremioXml(PremioViewModel premio, RegrasPostgreSql regras)
		{
			if (regras.Regras == null || regras.Regras.PorcentagemDeConversao == 0)
			{
				throw new Exception("Regra básica não configurada");
			}

			// A reward without a name is silently skipped instead of failing validation.
			if (string.IsNullOrWhiteSpace(premio.Name))
			{ 
				return;
			}

			premio.PreencherPontos(regras, premio);

			// The image is stored as the full `UrlImage`, not the split file name.
			// `ProdutoExterno` is forced to false here even though the XML conversion sets it to
			// true on the view model.
			var resultado = new PremioPostgreSql
			{
				Id = premio.Id != default(Guid) ? premio.Id : Guid.NewGuid(),
				ResponsavelCadastro = premio.AccountManager,
				PremioCategoriaId = Settings.PremioCategoriaIdOutros,
				Imagem = premio.UrlImage,
				Nome = premio.Name,
				NomeUsa = premio.NameUsa,
				Descricao = premio.Description,
				DescricaoUsa = premio.DescriptionUsa,
				Sku = premio.Sku,
				CodigoProduto = premio.ProductCode,
				MembroPaiId = premio.StoreId,
				DataCadastro = Util.DataHoraBrasilia,
				Pontos = premio.Point,
				ProdutoExterno = false,
				AtualizandoManualmente = false,
				Visivel = false,
				Presente = premio.Gift,
				OutroTipo = premio.OtherType,
				Ativo = premio.Active
			};

			// For new products the caller's Id is used as it stands, and the change author and
			// date are stamped alongside the registration date.
			if (premio.NewProduct)
			{
				resultado.Id = premio.Id;
				resultado.ResponsavelAlteracao = premio.AccountManager;
				resultado.DataAlteracao = Util.DataHoraBrasilia;
			}

			// Throws through the validator before the insert if the entity is invalid.
			PremioPostgreSqlValidation.Validar(resultado);

			_premioRepository.Adicionar(resultado);
		}
	}
}
