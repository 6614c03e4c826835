/*
 * Stores and reads localized lookup entries, each keyed by an enum id and a code, through a
 * PostgreSQL enumeration repository, and reshapes them into typed lists. Adicionar lower-cases the
 * id and code, then writes the same entry once per supported culture. Before each insert it
 * refills the object's target table for that culture. The public Listar fetches every entry for
 * the current language in one repository call through the private Listar. It then splits that
 * single sequence into one lazily filtered, typed property per category on an Enums result, and
 * ListarOld does the same for a smaller set of categories. Database errors are rethrown as
 * exceptions built with the inherited localizers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LordaVio.Shared.Domain.Entities.Generico;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Helpers;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Domain.Interfaces.Repositories.Sqlite;

namespace LordaVio.Shared.Domain.Application
{
    /// <summary>
    /// Reads _language and _localizers from BaseService; nothing in this class sets them, so the
    /// reads and error messages follow whatever the base service holds for the current request.
    /// </summary>
    public class EnumsService : BaseService, IEnumsService
    {
        private readonly IMembroNosEncontrouRepository _membroNosEncontrouRepository;
        private readonly IPremioCategoriaRepository _premioCategoriaRepository;
        private readonly IGrupoParceiroRepository _grupoParceiroRepository;
        private readonly ISegmentoRepository _segmentoRepository;
        /// <summary>
        /// All reads and writes of enumeration rows in this class go through this repository.
        /// </summary>
        private readonly IEnumRepository _enumRepository;

        /// <summary>
        /// Dependencies arrive by injection and are stored without null checks, so a null argument
        /// surfaces only when that field is first dereferenced.
        /// </summary>
        public EnumsService(ISegmentoRepository segmentoRepository, IEnumRepository enumRepository,
            IMembroNosEncontrouRepository membroNosEncontrouRepository,
            IPremioCategoriaRepository premioCategoriaRepository,
            IGrupoParceiroRepository grupoParceiroRepository)
        {
            _membroNosEncontrouRepository = membroNosEncontrouRepository;
            _grupoParceiroRepository = grupoParceiroRepository;
            _premioCategoriaRepository = premioCategoriaRepository;
            _segmentoRepository = segmentoRepository;
            _enumRepository = enumRepository;
        }

        /// <summary>
        /// Shared read path: normalizes the filter, points it at the table for the current
        /// language, and hands it to the repository. It changes the object passed in, so both
        /// public listers pass a fresh instance rather than one a caller still uses.
        /// </summary>
        private IEnumerable<EnumPostgreSql> Listar(EnumPostgreSql obj)
        {
            // Lower-casing keeps the filter in the same form Adicionar stores, e.g. a filter of
            // "TipoMoeda" becomes "tipomoeda".
            obj.EnumId = obj.EnumId.ToLowerCase();
            // The code is normalized the same way, so a code filter written in mixed case still
            // has the stored lower-case form.
            obj.Codigo = obj.Codigo.ToLowerCase();
            // Table selection has to come after the fields are set and before the repository call.
            // It uses the language held by the base service, so the same call returns Portuguese,
            // English, Spanish or French text depending on the caller's culture.
            obj.PreencherTable(_language);
            // The repository's sequence is returned as is, and the deferred queries in the public
            // Listar run over it.
            return _enumRepository.Listar(obj);
        }

        /// <summary>
        /// Writes one entry four times, once per culture table, in the order pt-br, en-us, es-es,
        /// fr-fr, reusing the same object for every insert.
        /// </summary>
        public void Adicionar(EnumPostgreSql obj)
        {
            // Nothing in this method undoes earlier inserts when a later one throws. For example,
            // a failure on es-es leaves the pt-br and en-us rows in place unless the repository
            // rolls them back itself.
            try
            {
                // Normalized once before the inserts, so all four culture rows share the same
                // lower-case id and code, e.g. "TipoMoeda" with code "BRL" is stored as
                // "tipomoeda" and "brl".
                obj.EnumId = obj.EnumId.ToLowerCase();
                // Reads compare EnumId ignoring case, but codes are returned as stored, so callers
                // see the lower-case code as the Id.
                obj.Codigo = obj.Codigo.ToLowerCase();

                // PreencherTable switches the object's target table to the given culture; each
                // call must come right before its Adicionar, or the row would land in the previous
                // culture's table.
                obj.PreencherTable("pt-br");
                // First insert, into the Portuguese table.
                _enumRepository.Adicionar(obj);

                // Nothing in this method changes id, code or description between inserts; only the
                // culture table differs from the previous call.
                obj.PreencherTable("en-us");
                _enumRepository.Adicionar(obj);

                // Third insert, into the Spanish table; the same object is reused again.
                obj.PreencherTable("es-es");
                _enumRepository.Adicionar(obj);

                // Last insert; after it the object is left pointing at the French table, which
                // matters if the caller reuses it.
                obj.PreencherTable("fr-fr");
                _enumRepository.Adicionar(obj);
            }
            catch (Npgsql.PostgresException ex)
            {
                // PostgresException is caught before the general handler, as C# requires the more
                // specific catch to come first. Database errors, such as a duplicate key on a
                // second insert of the same entry, are turned into an exception built with the
                // localizers.
                throw ex.ToException(_localizers);
            }
            catch (Exception ex)
            {
                // Any other failure is converted through ToException without the localizers, so
                // its message is not translated.
                throw ex.ToException();
            }

        }

        /// <summary>
        /// Builds the full lookup catalog for the current language from one repository read. Each
        /// property is a deferred Where/Select over the same sequence, so filtering only happens
        /// when a caller enumerates that property. Each enumeration walks the whole sequence again,
        /// so reading 49 properties scans it 49 times. If the repository's sequence is itself lazy,
        /// its work is repeated each time.
        /// </summary>
        public Shared.Domain.Entities.Generico.Enums Listar()
        {
            var _com = new DropDown();

            // A blank filter is passed. The categories below can only be filled if the repository
            // returns entries of every category for an unset id and code.
            var enumerator = Listar(new EnumPostgreSql());

            // Each category matches rows by EnumId ignoring case, since stored ids are lower case:
            // a stored "statuscashback" matches "StatusCashBack". Codigo becomes Id, and Ativo and
            // Descricao are copied. Some properties filter on a different id than their name:
            // PorqueUsarAPlataforma reads "PorqueUsarPlataforma" and Plans reads "Plano".
            // StatusIrroba and StatusNuvem build StatusPedidoIrroba and StatusPedidoNuvem items. A
            // category without rows yields an empty sequence, not null. Rows whose id matches none
            // of these literals are dropped. A row with a null EnumId throws when any property is
            // enumerated.
            return new Shared.Domain.Entities.Generico.Enums
            {
                Aplicativos = enumerator.Where(x => x.EnumId.Equals("Aplicativos", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.Aplicativos
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),
                TipoGamificacao = enumerator.Where(x => x.EnumId.Equals("TipoGamificacao", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.TipoGamificacao
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),
                MotivoCancelamento = enumerator.Where(x => x.EnumId.Equals("MotivoCancelamento", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.MotivoCancelamento
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),

  
                PorqueUsarAPlataforma = enumerator.Where(x => x.EnumId.Equals("PorqueUsarPlataforma", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.PorqueUsarAPlataforma
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),

                TipoMoeda = enumerator.Where(x => x.EnumId.Equals("TipoMoeda", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.TipoMoeda
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),
                LocalVenda = enumerator.Where(x => x.EnumId.Equals("LocalVenda", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.LocalVenda
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),
                Parceiros = enumerator.Where(x => x.EnumId.Equals("Parceiros", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.Parceiros
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),
                TipoPontucacao = enumerator.Where(x => x.EnumId.Equals("TipoPontucacao", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.TipoPontucacao
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),
                Analytics = enumerator.Where(x => x.EnumId.Equals("Analytics", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.Analytics
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),

                TipoPontuacaoExtra = enumerator.Where(x => x.EnumId.Equals("TipoPontuacaoExtra", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.TipoPontuacaoExtra
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),

                TipoTrack = enumerator.Where(x => x.EnumId.Equals("TipoTrack", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.TipoTrack
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),
                Perfil = enumerator.Where(x => x.EnumId.Equals("Perfil", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.Perfil
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),

                AfiliadoStatusVenda = enumerator.Where(x => x.EnumId.Equals("AfiliadoStatusVenda", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.AfiliadoStatusVenda
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),
                TipoVisita = enumerator.Where(x => x.EnumId.Equals("TipoVisita", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.TipoVisita
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),

                PlanoEscolhido = enumerator.Where(x => x.EnumId.Equals("PlanoEscolhido", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.PlanoEscolhido
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),

                StatusCashBack = enumerator.Where(x => x.EnumId.Equals("StatusCashBack", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.StatusCashBack
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),
                Sexo = enumerator.Where(x => x.EnumId.Equals("Sexo", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.Sexo
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),
                ServicoParceiro = enumerator.Where(x => x.EnumId.Equals("ServicoParceiro", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.ServicoParceiro
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),
                OperadoraRecarga = enumerator.Where(x => x.EnumId.Equals("OperadoraRecarga", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.OperadoraRecarga
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),
                StatusPontuacao = enumerator.Where(x => x.EnumId.Equals("StatusPontuacao", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.StatusPontuacao
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),
                ParceiroStatusTransacao = enumerator.Where(x => x.EnumId.Equals("ParceiroStatusTransacao", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.ParceiroStatusTransacao
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),
                TipoRelatorio = enumerator.Where(x => x.EnumId.Equals("TipoRelatorio", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.TipoRelatorio
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),

                StatusPedidoXtech = enumerator.Where(x => x.EnumId.Equals("StatusPedidoXtech", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.StatusPedidoXtech
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),
                FormaDePagamento = enumerator.Where(x => x.EnumId.Equals("FormaDePagamento", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.FormaDePagamento
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),

                StatusPedidoXtechOriginal = enumerator.Where(x => x.EnumId.Equals("StatusPedidoXtechOriginal", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.StatusPedidoXtechOriginal
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),

                Segmento = enumerator.Where(x => x.EnumId.Equals("Segmento", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.SegmentoResult
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),

                TipoEnvioSms = enumerator.Where(x => x.EnumId.Equals("TipoEnvioSms", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.TipoEnvioSms
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),

                TipoIndicacao = enumerator.Where(x => x.EnumId.Equals("TipoIndicacao", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.TipoIndicacao
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),

                TipoCupom = enumerator.Where(x => x.EnumId.Equals("TipoCupom", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.TipoCupom
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),

                StatusJetNeo = enumerator.Where(x => x.EnumId.Equals("StatusJetNeo", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.StatusJetNeo
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),
                StatusSimplo7 = enumerator.Where(x => x.EnumId.Equals("StatusSimplo7", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.StatusSimplo7
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),
                StatusTiny = enumerator.Where(x => x.EnumId.Equals("StatusTiny", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.StatusTiny
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),
                StatusDooca = enumerator.Where(x => x.EnumId.Equals("StatusDooca", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.StatusDooca
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),
                StatusWooCommerce = enumerator.Where(x => x.EnumId.Equals("StatusWooCommerce", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.StatusWooCommerce
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),
                StatusMagento = enumerator.Where(x => x.EnumId.Equals("StatusMagento", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.StatusMagento
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),

                SituacaoPedidoLojaIntegrada = enumerator.Where(x => x.EnumId.Equals("SituacaoPedidoLojaIntegrada", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.SituacaoPedidoLojaIntegrada
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),

                StatusPedidoWBuy = enumerator.Where(x => x.EnumId.Equals("StatusPedidoWBuy", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.StatusPedidoWBuy
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),
                StatusIrroba = enumerator.Where(x => x.EnumId.Equals("StatusIrroba", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.StatusPedidoIrroba
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),
                StatusEccosys = enumerator.Where(x => x.EnumId.Equals("StatusEccosys", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.StatusEccosys
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),
                StatusNuvem = enumerator.Where(x => x.EnumId.Equals("StatusNuvem", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.StatusPedidoNuvem
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),
                StatusShopify = enumerator.Where(x => x.EnumId.Equals("StatusShopify", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.StatusShopify
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),
                MoipPayments = enumerator.Where(x => x.EnumId.Equals("MoipPayments", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.MoipPayments
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),
                TipoEmail = enumerator.Where(x => x.EnumId.Equals("TipoEmail", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.TipoEmail
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),
                MembroFiliais = enumerator.Where(x => x.EnumId.Equals("MembroFiliais", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.MembroFiliais
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),

                NpsPerguntaTipo = enumerator.Where(x => x.EnumId.Equals("NpsPerguntaTipo", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.NpsPerguntaTipo
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),

                PremioCategoria = enumerator.Where(x => x.EnumId.Equals("PremioCategoria", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.PremioCategoria
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),

                MembroNosEncontrou = enumerator.Where(x => x.EnumId.Equals("MembroNosEncontrou", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.MembroNosEncontrou
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),
                StatusBetalabs = enumerator.Where(x => x.EnumId.Equals("StatusBetalabs", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.StatusBetalabs
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),
                Plans = enumerator.Where(x => x.EnumId.Equals("Plano", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.Plan
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),
                Vtex = enumerator.Where(x => x.EnumId.Equals("Vtex", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.Vtex
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                })
            };
        }

        /// <summary>
        /// Same read and mapping as Listar, limited to five categories: Aplicativos,
        /// TipoGamificacao, LocalVenda, Parceiros and AfiliadoStatusVenda. Every other property of
        /// the result is left as the Enums type initializes it.
        /// </summary>
        public Shared.Domain.Entities.Generico.Enums ListarOld()
        {
            var _com = new DropDown();

            // Still fetches every entry for the language; the narrowing happens only in the
            // filters below, and they are deferred in the same way.
            var enumerator = Listar(new EnumPostgreSql());

            // Uses the same case-insensitive id match and the same field mapping, so for the same
            // data and language these five properties hold the same items as Listar's.
            return new Shared.Domain.Entities.Generico.Enums
            {
                Aplicativos = enumerator.Where(x => x.EnumId.Equals("Aplicativos", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.Aplicativos
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),
                TipoGamificacao = enumerator.Where(x => x.EnumId.Equals("TipoGamificacao", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.TipoGamificacao
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),
                LocalVenda = enumerator.Where(x => x.EnumId.Equals("LocalVenda", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.LocalVenda
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),
                Parceiros = enumerator.Where(x => x.EnumId.Equals("Parceiros", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.Parceiros
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),
                AfiliadoStatusVenda = enumerator.Where(x => x.EnumId.Equals("AfiliadoStatusVenda", StringComparison.OrdinalIgnoreCase)).Select(item => new Shared.Domain.Entities.Generico.AfiliadoStatusVenda
                {
                    Ativo = item.Ativo,
                    Descricao = item.Descricao,
                    Id = item.Codigo
                }),
            };
        }
    }
}
