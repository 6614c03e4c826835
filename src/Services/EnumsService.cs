/*
 * Listar builds one EnumsSqlServer object on each call, holding the code and label lists a caller
 * needs for selection fields. Most lists come from SettingsEnum members: the Id is the member's
 * integer value as a string, and the Descricao comes from GetDescription. The rest are copied from
 * the Value and Text of DropDownSqlServer lists, read from the four injected repositories, or
 * written as fixed literals. Listar keeps nothing in fields between calls. It reads the
 * repositories once per call in a fixed order, and because nothing catches their exceptions, a
 * failing read ends the call with no result.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Entities.SqlServer;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Repositories.Sqlite;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Packages.Common.Enums;

namespace LordaVio.Shared.Domain.Services
{
    /// <summary>
    /// The only state is the four repository references set by the constructor. Listar reads them
    /// and never reassigns them, so an instance has no per-call data of its own. Repeated calls
    /// each rebuild everything from scratch, including four repository reads per call.
    /// </summary>
    public class EnumsService : IEnumsService
    {
        /// <summary>
        /// Supplies the MembroNosEncontrou list near the end of Listar. Only ListarTodos is used.
        /// Each row's Id and Descricao are copied without any conversion, so their types must match
        /// the entry type's properties directly.
        /// </summary>
        private readonly IMembroNosEncontrouRepository _membroNosEncontrouRepository;
        /// <summary>
        /// Supplies the PremioCategoria list through ListarTodos. The row Id is assigned as is and
        /// the row's Nome becomes Descricao, so a null Nome reaches the caller as a null label.
        /// </summary>
        private readonly IPremioCategoriaRepository _premioCategoriaRepository;
        /// <summary>
        /// The only repository that Listar queries through Listar with a filter object rather than
        /// ListarTodos. Its rows become the Parceiros entries, with Id turned into a string by
        /// ToString.
        /// </summary>
        private readonly IGrupoParceiroRepository _grupoParceiroRepository;
        /// <summary>
        /// Supplies the Segmento list through ListarTodos. Its row Id is converted with ToString,
        /// like the partner groups, whereas the premio and membro rows assign Id directly.
        /// </summary>
        private readonly ISegmentoRepository _segmentoRepository;

        /// <summary>
        /// The parameter order differs from the order in which the fields are assigned below.
        /// Pairing is by name, so reordering either side has no effect. No argument is checked for
        /// null: a null repository shows up only later, as a NullReferenceException when Listar
        /// reaches the line that uses it. By then the earlier lists have been built and are
        /// discarded.
        /// </summary>
        public EnumsService(ISegmentoRepository segmentoRepository, IMembroNosEncontrouRepository membroNosEncontrouRepository,
            IPremioCategoriaRepository premioCategoriaRepository, IGrupoParceiroRepository grupoParceiroRepository)
        {
            // Plain field assignments with no validation or copying. The service keeps and uses
            // whatever repository instances it is given for its whole lifetime.
            _membroNosEncontrouRepository = membroNosEncontrouRepository;
            _grupoParceiroRepository = grupoParceiroRepository;
            _premioCategoriaRepository = premioCategoriaRepository;
            _segmentoRepository = segmentoRepository;
        }

        /// <summary>
        /// Fills every list in a fixed sequence and returns the object it created. Within one list,
        /// the order of the Add calls is the order the caller receives, so moving a block reorders
        /// the options; nothing sorts them by Id or label. Nothing deduplicates either. Two enum
        /// members sharing one integer value, or a repository returning the same row twice, produce
        /// two entries with equal Id.
        /// </summary>
        public EnumsSqlServer Listar()
        {
            // A fresh instance per call. Every Add below depends on EnumsSqlServer having already
            // created each of its lists, because this method never assigns a list itself. A list
            // left null by that type would make the first Add into it throw.
            var result = new EnumsSqlServer();

            // Created once and reused by every loop that reads a Dd list, so all those lists come
            // from the same instance. Their contents are decided entirely inside
            // DropDownSqlServer; no repository or SettingsEnum member is involved on this path.
            var apps = new DropDownSqlServer();

            // Dd items carry Value and Text, which are copied unchanged into Id and Descricao, so
            // no integer conversion happens here. An empty DdApps leaves Aplicativos empty without
            // affecting any later list. A null DdApps would throw when the foreach starts, since
            // nothing checks it.
            foreach (var item in apps.DdApps)
            {
                // A new entry object is made per item, so the result never shares entry objects
                // with DropDownSqlServer. Only the two string values are taken over.
                result.Aplicativos.Add(new AplicativosSqlServer()
                {
                    Id = item.Value,
                    Descricao = item.Text
                });
            }

            // Every enum-backed entry follows this shape: the member is cast to int, ToString
            // gives the Id, and GetDescription gives the label. For example, a member whose
            // underlying value were 4 would get Id "4". Renumbering a SettingsEnum member
            // therefore changes the Id callers receive, even though this code stays the same.
            result.TipoGamificacao.Add(new TipoGamificacaoSqlServer()
            {
                Id = ((int)SettingsEnum.TipoGamificacao.Inscricao).ToString(),
                Descricao = SettingsEnum.TipoGamificacao.Inscricao.GetDescription()
            });

            // Members are listed by hand rather than enumerated. A member added to
            // SettingsEnum.TipoGamificacao appears in the result only once a matching block is
            // written here. The seven blocks in this group make up the whole list, in this order.
            result.TipoGamificacao.Add(new TipoGamificacaoSqlServer()
            {
                Id = ((int)SettingsEnum.TipoGamificacao.Niver).ToString(),
                Descricao = SettingsEnum.TipoGamificacao.Niver.GetDescription()
            });

            result.TipoGamificacao.Add(new TipoGamificacaoSqlServer()
            {
                Id = ((int)SettingsEnum.TipoGamificacao.Compartilhamento).ToString(),
                Descricao = SettingsEnum.TipoGamificacao.Compartilhamento.GetDescription()
            });

            result.TipoGamificacao.Add(new TipoGamificacaoSqlServer()
            {
                Id = ((int)SettingsEnum.TipoGamificacao.ConteudoExclusivo).ToString(),
                Descricao = SettingsEnum.TipoGamificacao.ConteudoExclusivo.GetDescription()
            });

            result.TipoGamificacao.Add(new TipoGamificacaoSqlServer()
            {
                Id = ((int)SettingsEnum.TipoGamificacao.EnquetePesquisaSatisfacao).ToString(),
                Descricao = SettingsEnum.TipoGamificacao.EnquetePesquisaSatisfacao.GetDescription()
            });

            result.TipoGamificacao.Add(new TipoGamificacaoSqlServer()
            {
                Id = ((int)SettingsEnum.TipoGamificacao.MissaoPerfilSocial).ToString(),
                Descricao = SettingsEnum.TipoGamificacao.MissaoPerfilSocial.GetDescription()
            });

            result.TipoGamificacao.Add(new TipoGamificacaoSqlServer()
            {
                Id = ((int)SettingsEnum.TipoGamificacao.MissaoPerfil).ToString(),
                Descricao = SettingsEnum.TipoGamificacao.MissaoPerfil.GetDescription()
            });

            // TipoMoeda gets a single entry, Ponto. Only members written out here reach the
            // caller, whatever else the enum may contain.
            result.TipoMoeda.Add(new TipoMoedaSqlServer()
            {
                Id = ((int)SettingsEnum.TipoMoeda.Ponto).ToString(),
                Descricao = SettingsEnum.TipoMoeda.Ponto.GetDescription()
            });

            // LocalVenda receives eight members, added one by one in this order up to the block
            // that starts at Shopify's entry. As with every enum-backed group, removing a block
            // hides that member from the list while leaving the enum itself untouched.
            result.LocalVenda.Add(new LocalVendaSqlServer()
            {
                Id = ((int)SettingsEnum.LocalVenda.Magento).ToString(),
                Descricao = SettingsEnum.LocalVenda.Magento.GetDescription()
            });

            result.LocalVenda.Add(new LocalVendaSqlServer()
            {
                Id = ((int)SettingsEnum.LocalVenda.WooCommerce).ToString(),
                Descricao = SettingsEnum.LocalVenda.WooCommerce.GetDescription()
            });

            result.LocalVenda.Add(new LocalVendaSqlServer()
            {
                Id = ((int)SettingsEnum.LocalVenda.Manual).ToString(),
                Descricao = SettingsEnum.LocalVenda.Manual.GetDescription()
            });

            result.LocalVenda.Add(new LocalVendaSqlServer()
            {
                Id = ((int)SettingsEnum.LocalVenda.SistemaFiliais).ToString(),
                Descricao = SettingsEnum.LocalVenda.SistemaFiliais.GetDescription()
            });

            result.LocalVenda.Add(new LocalVendaSqlServer()
            {
                Id = ((int)SettingsEnum.LocalVenda.SistemaHibrido).ToString(),
                Descricao = SettingsEnum.LocalVenda.SistemaHibrido.GetDescription()
            });

            result.LocalVenda.Add(new LocalVendaSqlServer()
            {
                Id = ((int)SettingsEnum.LocalVenda.Lojaxxi).ToString(),
                Descricao = SettingsEnum.LocalVenda.Lojaxxi.GetDescription()
            });

            result.LocalVenda.Add(new LocalVendaSqlServer()
            {
                Id = ((int)SettingsEnum.LocalVenda.Offline).ToString(),
                Descricao = SettingsEnum.LocalVenda.Offline.GetDescription()
            });

            result.LocalVenda.Add(new LocalVendaSqlServer()
            {
                Id = ((int)SettingsEnum.LocalVenda.Shopify).ToString(),
                Descricao = SettingsEnum.LocalVenda.Shopify.GetDescription()
            });

            // The filter object has both Nome and Tipo set to null; which rows that selects is
            // decided inside the repository. This is the first repository read in the method. If
            // it throws, every list built above is lost with the unreturned result, and no
            // repository after it is read.
            var grupoParceiros = _grupoParceiroRepository.Listar(new GrupoParceiroPostgreSql { Nome = null, Tipo = null });

            // An empty result leaves Parceiros empty and the method continues. A null result would
            // throw a NullReferenceException from the foreach, because the return value is not
            // checked.
            foreach (var item in grupoParceiros)
            {
                // Id comes from ToString on the row's Id, so its text form follows that property's
                // type and formatting. A null Nome passes straight through as a null Descricao.
                result.Parceiros.Add(new ParceirosSqlServer()
                {
                    Id = item.Id.ToString(),
                    Descricao = item.Nome
                });
            }

            // TipoPontucacao, spelled as in SettingsEnum, takes twenty members added one by one.
            // Several member names also occur in TipoGamificacao, TipoPontuacaoExtra or
            // TipoEnvioSms. Those groups are separate enums, so equal names do not imply equal
            // Ids; each block casts only its own enum's member.
            result.TipoPontucacao.Add(new TipoPontucacaoSqlServer()
            {
                Id = ((int)SettingsEnum.TipoPontucacao.CarrinhoAbandonado).ToString(),
                Descricao = SettingsEnum.TipoPontucacao.CarrinhoAbandonado.GetDescription()
            });

            result.TipoPontucacao.Add(new TipoPontucacaoSqlServer()
            {
                Id = ((int)SettingsEnum.TipoPontucacao.CashBack).ToString(),
                Descricao = SettingsEnum.TipoPontucacao.CashBack.GetDescription()
            });

            result.TipoPontucacao.Add(new TipoPontucacaoSqlServer()
            {
                Id = ((int)SettingsEnum.TipoPontucacao.Compra).ToString(),
                Descricao = SettingsEnum.TipoPontucacao.Compra.GetDescription()
            });

            result.TipoPontucacao.Add(new TipoPontucacaoSqlServer()
            {
                Id = ((int)SettingsEnum.TipoPontucacao.Compartilhamento).ToString(),
                Descricao = SettingsEnum.TipoPontucacao.Compartilhamento.GetDescription()
            });

            result.TipoPontucacao.Add(new TipoPontucacaoSqlServer()
            {
                Id = ((int)SettingsEnum.TipoPontucacao.ConversaoIndicacaoAmigo).ToString(),
                Descricao = SettingsEnum.TipoPontucacao.ConversaoIndicacaoAmigo.GetDescription()
            });

            result.TipoPontucacao.Add(new TipoPontucacaoSqlServer()
            {
                Id = ((int)SettingsEnum.TipoPontucacao.Cupom).ToString(),
                Descricao = SettingsEnum.TipoPontucacao.Cupom.GetDescription()
            });

            result.TipoPontucacao.Add(new TipoPontucacaoSqlServer()
            {
                Id = ((int)SettingsEnum.TipoPontucacao.IndicacaoAceito).ToString(),
                Descricao = SettingsEnum.TipoPontucacao.IndicacaoAceito.GetDescription()
            });

            result.TipoPontucacao.Add(new TipoPontucacaoSqlServer()
            {
                Id = ((int)SettingsEnum.TipoPontucacao.Conteudo).ToString(),
                Descricao = SettingsEnum.TipoPontucacao.Conteudo.GetDescription()
            });

            result.TipoPontucacao.Add(new TipoPontucacaoSqlServer()
            {
                Id = ((int)SettingsEnum.TipoPontucacao.RespostaPesquisaSatisfacao).ToString(),
                Descricao = SettingsEnum.TipoPontucacao.RespostaPesquisaSatisfacao.GetDescription()
            });

            result.TipoPontucacao.Add(new TipoPontucacaoSqlServer()
            {
                Id = ((int)SettingsEnum.TipoPontucacao.RespostaEnquete).ToString(),
                Descricao = SettingsEnum.TipoPontucacao.RespostaEnquete.GetDescription()
            });

            result.TipoPontucacao.Add(new TipoPontucacaoSqlServer()
            {
                Id = ((int)SettingsEnum.TipoPontucacao.MissaoPerfilSocial).ToString(),
                Descricao = SettingsEnum.TipoPontucacao.MissaoPerfilSocial.GetDescription()
            });

            result.TipoPontucacao.Add(new TipoPontucacaoSqlServer()
            {
                Id = ((int)SettingsEnum.TipoPontucacao.MissaoPerfil).ToString(),
                Descricao = SettingsEnum.TipoPontucacao.MissaoPerfil.GetDescription()
            });

            // Like every other block, this one depends on the member existing in
            // SettingsEnum.TipoPontucacao. Renaming or removing a member there breaks compilation
            // here rather than silently dropping the entry.
            result.TipoPontucacao.Add(new TipoPontucacaoSqlServer()
            {
                Id = ((int)SettingsEnum.TipoPontucacao.ConversaoIndicacaoAmigoExtra).ToString(),
                Descricao = SettingsEnum.TipoPontucacao.ConversaoIndicacaoAmigoExtra.GetDescription()
            });

            result.TipoPontucacao.Add(new TipoPontucacaoSqlServer()
            {
                Id = ((int)SettingsEnum.TipoPontucacao.VisualizarPerfilSocial).ToString(),
                Descricao = SettingsEnum.TipoPontucacao.VisualizarPerfilSocial.GetDescription()
            });

            result.TipoPontucacao.Add(new TipoPontucacaoSqlServer()
            {
                Id = ((int)SettingsEnum.TipoPontucacao.VisualizarConteudoExclusivo).ToString(),
                Descricao = SettingsEnum.TipoPontucacao.VisualizarConteudoExclusivo.GetDescription()
            });

            result.TipoPontucacao.Add(new TipoPontucacaoSqlServer()
            {
                Id = ((int)SettingsEnum.TipoPontucacao.IndicacaoAmigoConvite).ToString(),
                Descricao = SettingsEnum.TipoPontucacao.IndicacaoAmigoConvite.GetDescription()
            });

            result.TipoPontucacao.Add(new TipoPontucacaoSqlServer()
            {
                Id = ((int)SettingsEnum.TipoPontucacao.Inscricao).ToString(),
                Descricao = SettingsEnum.TipoPontucacao.Inscricao.GetDescription()
            });

            result.TipoPontucacao.Add(new TipoPontucacaoSqlServer()
            {
                Id = ((int)SettingsEnum.TipoPontucacao.Niver).ToString(),
                Descricao = SettingsEnum.TipoPontucacao.Niver.GetDescription()
            });

            result.TipoPontucacao.Add(new TipoPontucacaoSqlServer()
            {
                Id = ((int)SettingsEnum.TipoPontucacao.Desafio).ToString(),
                Descricao = SettingsEnum.TipoPontucacao.Desafio.GetDescription()
            });

            // Closes the TipoPontucacao group. The position of a block inside the group, not its
            // enum value, decides where the option sits in the returned list.
            result.TipoPontucacao.Add(new TipoPontucacaoSqlServer()
            {
                Id = ((int)SettingsEnum.TipoPontucacao.Extrato).ToString(),
                Descricao = SettingsEnum.TipoPontucacao.Extrato.GetDescription()
            });

            // Six Analytics entries follow the cast-and-describe pattern. They are not linked to
            // the like-named TipoPontucacao entries, such as CarrinhoAbandonado; the two Ids come
            // from different enums and can differ.
            result.Analytics.Add(new AnalyticsSqlServer()
            {
                Id = ((int)SettingsEnum.Analytics.ViewPerfilSocial).ToString(),
                Descricao = SettingsEnum.Analytics.ViewPerfilSocial.GetDescription()
            });

            result.Analytics.Add(new AnalyticsSqlServer()
            {
                Id = ((int)SettingsEnum.Analytics.CarrinhoAbandonado).ToString(),
                Descricao = SettingsEnum.Analytics.CarrinhoAbandonado.GetDescription()
            });

            result.Analytics.Add(new AnalyticsSqlServer()
            {
                Id = ((int)SettingsEnum.Analytics.Nps).ToString(),
                Descricao = SettingsEnum.Analytics.Nps.GetDescription()
            });

            result.Analytics.Add(new AnalyticsSqlServer()
            {
                Id = ((int)SettingsEnum.Analytics.CompartilharWhatsapp).ToString(),
                Descricao = SettingsEnum.Analytics.CompartilharWhatsapp.GetDescription()
            });

            result.Analytics.Add(new AnalyticsSqlServer()
            {
                Id = ((int)SettingsEnum.Analytics.CompartilharFacebook).ToString(),
                Descricao = SettingsEnum.Analytics.CompartilharFacebook.GetDescription()
            });

            result.Analytics.Add(new AnalyticsSqlServer()
            {
                Id = ((int)SettingsEnum.Analytics.CompartilharTwitter).ToString(),
                Descricao = SettingsEnum.Analytics.CompartilharTwitter.GetDescription()
            });

            // TipoPontuacaoExtra holds six members. Its CashBack and Desafio members belong to
            // this enum, separate from the TipoPontucacao members of the same names.
            result.TipoPontuacaoExtra.Add(new TipoPontuacaoExtraSqlServer()
            {
                Id = ((int)SettingsEnum.TipoPontuacaoExtra.PerfilSocial).ToString(),
                Descricao = SettingsEnum.TipoPontuacaoExtra.PerfilSocial.GetDescription()
            });

            result.TipoPontuacaoExtra.Add(new TipoPontuacaoExtraSqlServer()
            {
                Id = ((int)SettingsEnum.TipoPontuacaoExtra.Desafio).ToString(),
                Descricao = SettingsEnum.TipoPontuacaoExtra.Desafio.GetDescription()
            });

            result.TipoPontuacaoExtra.Add(new TipoPontuacaoExtraSqlServer()
            {
                Id = ((int)SettingsEnum.TipoPontuacaoExtra.NiverAmigo).ToString(),
                Descricao = SettingsEnum.TipoPontuacaoExtra.NiverAmigo.GetDescription()
            });

            result.TipoPontuacaoExtra.Add(new TipoPontuacaoExtraSqlServer()
            {
                Id = ((int)SettingsEnum.TipoPontuacaoExtra.PontoComoCash).ToString(),
                Descricao = SettingsEnum.TipoPontuacaoExtra.PontoComoCash.GetDescription()
            });

            result.TipoPontuacaoExtra.Add(new TipoPontuacaoExtraSqlServer()
            {
                Id = ((int)SettingsEnum.TipoPontuacaoExtra.CashBack).ToString(),
                Descricao = SettingsEnum.TipoPontuacaoExtra.CashBack.GetDescription()
            });

            result.TipoPontuacaoExtra.Add(new TipoPontuacaoExtraSqlServer()
            {
                Id = ((int)SettingsEnum.TipoPontuacaoExtra.PontuacaoExpirada).ToString(),
                Descricao = SettingsEnum.TipoPontuacaoExtra.PontuacaoExpirada.GetDescription()
            });

            // TipoTrack gets three entries. The group carries no extra fields, so Ativo and any
            // other entry properties keep the values the entry type gives them by default.
            result.TipoTrack.Add(new TipoTrackSqlServer()
            {
                Id = ((int)SettingsEnum.TipoTrack.Evento).ToString(),
                Descricao = SettingsEnum.TipoTrack.Evento.GetDescription()
            });

            result.TipoTrack.Add(new TipoTrackSqlServer()
            {
                Id = ((int)SettingsEnum.TipoTrack.Pagina).ToString(),
                Descricao = SettingsEnum.TipoTrack.Pagina.GetDescription()
            });

            result.TipoTrack.Add(new TipoTrackSqlServer()
            {
                Id = ((int)SettingsEnum.TipoTrack.Campanha).ToString(),
                Descricao = SettingsEnum.TipoTrack.Campanha.GetDescription()
            });

            // Perfil lists five members in block order, so Administrador comes first. A caller
            // that wants another order must sort the list itself, because nothing here orders by
            // Id.
            result.Perfil.Add(new PerfilSqlServer()
            {
                Id = ((int)SettingsEnum.Perfil.Administrador).ToString(),
                Descricao = SettingsEnum.Perfil.Administrador.GetDescription()
            });

            result.Perfil.Add(new PerfilSqlServer()
            {
                Id = ((int)SettingsEnum.Perfil.Usuario).ToString(),
                Descricao = SettingsEnum.Perfil.Usuario.GetDescription()
            });

            result.Perfil.Add(new PerfilSqlServer()
            {
                Id = ((int)SettingsEnum.Perfil.ChefeVendas).ToString(),
                Descricao = SettingsEnum.Perfil.ChefeVendas.GetDescription()
            });

            result.Perfil.Add(new PerfilSqlServer()
            {
                Id = ((int)SettingsEnum.Perfil.Vendedor).ToString(),
                Descricao = SettingsEnum.Perfil.Vendedor.GetDescription()
            });

            result.Perfil.Add(new PerfilSqlServer()
            {
                Id = ((int)SettingsEnum.Perfil.Gerente).ToString(),
                Descricao = SettingsEnum.Perfil.Gerente.GetDescription()
            });

            // AfiliadoStatusVenda gets six entries in this order. Callers see them exactly as
            // written here, not in the enum's numeric order.
            result.AfiliadoStatusVenda.Add(new AfiliadoStatusVendaSqlServer()
            {
                Id = ((int)SettingsEnum.AfiliadoStatusVenda.Cancelada).ToString(),
                Descricao = SettingsEnum.AfiliadoStatusVenda.Cancelada.GetDescription()
            });

            result.AfiliadoStatusVenda.Add(new AfiliadoStatusVendaSqlServer()
            {
                Id = ((int)SettingsEnum.AfiliadoStatusVenda.Pendente).ToString(),
                Descricao = SettingsEnum.AfiliadoStatusVenda.Pendente.GetDescription()
            });

            result.AfiliadoStatusVenda.Add(new AfiliadoStatusVendaSqlServer()
            {
                Id = ((int)SettingsEnum.AfiliadoStatusVenda.Aguardando).ToString(),
                Descricao = SettingsEnum.AfiliadoStatusVenda.Aguardando.GetDescription()
            });

            result.AfiliadoStatusVenda.Add(new AfiliadoStatusVendaSqlServer()
            {
                Id = ((int)SettingsEnum.AfiliadoStatusVenda.Todos).ToString(),
                Descricao = SettingsEnum.AfiliadoStatusVenda.Todos.GetDescription()
            });

            result.AfiliadoStatusVenda.Add(new AfiliadoStatusVendaSqlServer()
            {
                Id = ((int)SettingsEnum.AfiliadoStatusVenda.Aprovada).ToString(),
                Descricao = SettingsEnum.AfiliadoStatusVenda.Aprovada.GetDescription()
            });

            result.AfiliadoStatusVenda.Add(new AfiliadoStatusVendaSqlServer()
            {
                Id = ((int)SettingsEnum.AfiliadoStatusVenda.Reembolsada).ToString(),
                Descricao = SettingsEnum.AfiliadoStatusVenda.Reembolsada.GetDescription()
            });

            // TipoVisita and the PlanoEscolhido group that follows each have two entries, built
            // with the same cast-and-describe steps.
            result.TipoVisita.Add(new TipoVisitaSqlServer()
            {
                Id = ((int)SettingsEnum.TipoVisita.Visitantes).ToString(),
                Descricao = SettingsEnum.TipoVisita.Visitantes.GetDescription()
            });

            result.TipoVisita.Add(new TipoVisitaSqlServer()
            {
                Id = ((int)SettingsEnum.TipoVisita.VisitasUnicas).ToString(),
                Descricao = SettingsEnum.TipoVisita.VisitasUnicas.GetDescription()
            });

            result.PlanoEscolhido.Add(new PlanoEscolhidoSqlServer()
            {
                Id = ((int)SettingsEnum.PlanoEscolhido.Interno).ToString(),
                Descricao = SettingsEnum.PlanoEscolhido.Interno.GetDescription()
            });

            result.PlanoEscolhido.Add(new PlanoEscolhidoSqlServer()
            {
                Id = ((int)SettingsEnum.PlanoEscolhido.Plugin).ToString(),
                Descricao = SettingsEnum.PlanoEscolhido.Plugin.GetDescription()
            });

            // StatusCashBack and the following StatusPontuacao are separate enums, even though
            // both contain Pendente and Cancelado. Their Ids for those names come from different
            // casts and can differ, so a caller must not compare Ids across the two lists.
            result.StatusCashBack.Add(new StatusCashBackSqlServer()
            {
                Id = ((int)SettingsEnum.StatusCashBack.Pendente).ToString(),
                Descricao = SettingsEnum.StatusCashBack.Pendente.GetDescription()
            });

            result.StatusCashBack.Add(new StatusCashBackSqlServer()
            {
                Id = ((int)SettingsEnum.StatusCashBack.Aprovado).ToString(),
                Descricao = SettingsEnum.StatusCashBack.Aprovado.GetDescription()
            });

            result.StatusCashBack.Add(new StatusCashBackSqlServer()
            {
                Id = ((int)SettingsEnum.StatusCashBack.Cancelado).ToString(),
                Descricao = SettingsEnum.StatusCashBack.Cancelado.GetDescription()
            });

            result.StatusCashBack.Add(new StatusCashBackSqlServer()
            {
                Id = ((int)SettingsEnum.StatusCashBack.Liberado).ToString(),
                Descricao = SettingsEnum.StatusCashBack.Liberado.GetDescription()
            });

            // StatusPontuacao takes six members. ChequePresente and Postado also exist in
            // ParceiroStatusTransacao further down, again as members of a different enum.
            result.StatusPontuacao.Add(new StatusPontuacaoSqlServer()
            {
                Id = ((int)SettingsEnum.StatusPontuacao.Pendente).ToString(),
                Descricao = SettingsEnum.StatusPontuacao.Pendente.GetDescription()
            });

            result.StatusPontuacao.Add(new StatusPontuacaoSqlServer()
            {
                Id = ((int)SettingsEnum.StatusPontuacao.Cancelado).ToString(),
                Descricao = SettingsEnum.StatusPontuacao.Cancelado.GetDescription()
            });

            result.StatusPontuacao.Add(new StatusPontuacaoSqlServer()
            {
                Id = ((int)SettingsEnum.StatusPontuacao.ChequePresente).ToString(),
                Descricao = SettingsEnum.StatusPontuacao.ChequePresente.GetDescription()
            });

            result.StatusPontuacao.Add(new StatusPontuacaoSqlServer()
            {
                Id = ((int)SettingsEnum.StatusPontuacao.Postado).ToString(),
                Descricao = SettingsEnum.StatusPontuacao.Postado.GetDescription()
            });

            result.StatusPontuacao.Add(new StatusPontuacaoSqlServer()
            {
                Id = ((int)SettingsEnum.StatusPontuacao.Disponivel).ToString(),
                Descricao = SettingsEnum.StatusPontuacao.Disponivel.GetDescription()
            });

            result.StatusPontuacao.Add(new StatusPontuacaoSqlServer()
            {
                Id = ((int)SettingsEnum.StatusPontuacao.Validada).ToString(),
                Descricao = SettingsEnum.StatusPontuacao.Validada.GetDescription()
            });

            // Sexo is the second list taken from the shared DropDownSqlServer instance. It is
            // copied field for field like Aplicativos, so its Ids are whatever strings DdSexo
            // holds.
            foreach (var item in apps.DdSexo)
            {
                result.Sexo.Add(new SexoSqlServer()
                {
                    Id = item.Value,
                    Descricao = item.Text
                });
            }

            // ServicoParceiro has exactly one entry; it is the only member of its enum that this
            // method exposes.
            result.ServicoParceiro.Add(new ServicoParceiroSqlServer()
            {
                Id = ((int)SettingsEnum.ServicoParceiro.OI).ToString(),
                Descricao = SettingsEnum.ServicoParceiro.OI.GetDescription()
            });

            // OperadoraRecarga gets five members. Two of the member names share a prefix but are
            // distinct enum members, and each block casts its own member, so both appear as
            // separate entries with their own Ids.
            result.OperadoraRecarga.Add(new OperadoraRecargaSqlServer()
            {
                Id = ((int)SettingsEnum.OperadoraRecarga.Oi).ToString(),
                Descricao = SettingsEnum.OperadoraRecarga.Oi.GetDescription()
            });

            result.OperadoraRecarga.Add(new OperadoraRecargaSqlServer()
            {
                Id = ((int)SettingsEnum.OperadoraRecarga.Timbrasil).ToString(),
                Descricao = SettingsEnum.OperadoraRecarga.Timbrasil.GetDescription()
            });

            result.OperadoraRecarga.Add(new OperadoraRecargaSqlServer()
            {
                Id = ((int)SettingsEnum.OperadoraRecarga.Tim).ToString(),
                Descricao = SettingsEnum.OperadoraRecarga.Tim.GetDescription()
            });

            result.OperadoraRecarga.Add(new OperadoraRecargaSqlServer()
            {
                Id = ((int)SettingsEnum.OperadoraRecarga.Vivo).ToString(),
                Descricao = SettingsEnum.OperadoraRecarga.Vivo.GetDescription()
            });

            result.OperadoraRecarga.Add(new OperadoraRecargaSqlServer()
            {
                Id = ((int)SettingsEnum.OperadoraRecarga.Claro).ToString(),
                Descricao = SettingsEnum.OperadoraRecarga.Claro.GetDescription()
            });

            // FormaDePagamento has two entries, added in this order.
            result.FormaDePagamento.Add(new FormaDePagamentoSqlServer()
            {
                Id = ((int)SettingsEnum.FormaDePagamento.Boleto).ToString(),
                Descricao = SettingsEnum.FormaDePagamento.Boleto.GetDescription()
            });

            result.FormaDePagamento.Add(new FormaDePagamentoSqlServer()
            {
                Id = ((int)SettingsEnum.FormaDePagamento.Cartao).ToString(),
                Descricao = SettingsEnum.FormaDePagamento.Cartao.GetDescription()
            });

            // ParceiroStatusTransacao takes seven members. As elsewhere, the order of the blocks,
            // not the enum's numeric order, is what callers receive.
            result.ParceiroStatusTransacao.Add(new ParceiroStatusTransacaoSqlServer()
            {
                Id = ((int)SettingsEnum.ParceiroStatusTransacao.Cancelada).ToString(),
                Descricao = SettingsEnum.ParceiroStatusTransacao.Cancelada.GetDescription()
            });

            result.ParceiroStatusTransacao.Add(new ParceiroStatusTransacaoSqlServer()
            {
                Id = ((int)SettingsEnum.ParceiroStatusTransacao.ChequePresente).ToString(),
                Descricao = SettingsEnum.ParceiroStatusTransacao.ChequePresente.GetDescription()
            });

            result.ParceiroStatusTransacao.Add(new ParceiroStatusTransacaoSqlServer()
            {
                Id = ((int)SettingsEnum.ParceiroStatusTransacao.Pendente).ToString(),
                Descricao = SettingsEnum.ParceiroStatusTransacao.Pendente.GetDescription()
            });

            result.ParceiroStatusTransacao.Add(new ParceiroStatusTransacaoSqlServer()
            {
                Id = ((int)SettingsEnum.ParceiroStatusTransacao.Todos).ToString(),
                Descricao = SettingsEnum.ParceiroStatusTransacao.Todos.GetDescription()
            });

            result.ParceiroStatusTransacao.Add(new ParceiroStatusTransacaoSqlServer()
            {
                Id = ((int)SettingsEnum.ParceiroStatusTransacao.Postado).ToString(),
                Descricao = SettingsEnum.ParceiroStatusTransacao.Postado.GetDescription()
            });

            result.ParceiroStatusTransacao.Add(new ParceiroStatusTransacaoSqlServer()
            {
                Id = ((int)SettingsEnum.ParceiroStatusTransacao.Sucesso).ToString(),
                Descricao = SettingsEnum.ParceiroStatusTransacao.Sucesso.GetDescription()
            });

            result.ParceiroStatusTransacao.Add(new ParceiroStatusTransacaoSqlServer()
            {
                Id = ((int)SettingsEnum.ParceiroStatusTransacao.Erro).ToString(),
                Descricao = SettingsEnum.ParceiroStatusTransacao.Erro.GetDescription()
            });

            // This list is copied from DdStatusXtech, while the next eight blocks build
            // StatusPedidoXtechOriginal from a SettingsEnum enum. The two lists are filled
            // independently, so nothing guarantees that their Ids correspond.
            foreach (var item in apps.DdStatusXtech)
            {
                result.StatusPedidoXtech.Add(new StatusPedidoXtechSqlServer()
                {
                    Id = item.Value,
                    Descricao = item.Text
                });
            }

            // Member names in this enum are upper case, and one contains underscores. Like every
            // other enum-backed entry, the label shown to callers comes from GetDescription, not
            // from the member name.
            result.StatusPedidoXtechOriginal.Add(new StatusPedidoXtechOriginalSqlServer()
            {
                Id = ((int)SettingsEnum.StatusPedidoXtechOriginal.APROVADO).ToString(),
                Descricao = SettingsEnum.StatusPedidoXtechOriginal.APROVADO.GetDescription()
            });

            result.StatusPedidoXtechOriginal.Add(new StatusPedidoXtechOriginalSqlServer()
            {
                Id = ((int)SettingsEnum.StatusPedidoXtechOriginal.ENTREGUE).ToString(),
                Descricao = SettingsEnum.StatusPedidoXtechOriginal.ENTREGUE.GetDescription()
            });

            result.StatusPedidoXtechOriginal.Add(new StatusPedidoXtechOriginalSqlServer()
            {
                Id = ((int)SettingsEnum.StatusPedidoXtechOriginal.CANCELADO).ToString(),
                Descricao = SettingsEnum.StatusPedidoXtechOriginal.CANCELADO.GetDescription()
            });

            result.StatusPedidoXtechOriginal.Add(new StatusPedidoXtechOriginalSqlServer()
            {
                Id = ((int)SettingsEnum.StatusPedidoXtechOriginal.PENDENTE).ToString(),
                Descricao = SettingsEnum.StatusPedidoXtechOriginal.PENDENTE.GetDescription()
            });

            result.StatusPedidoXtechOriginal.Add(new StatusPedidoXtechOriginalSqlServer()
            {
                Id = ((int)SettingsEnum.StatusPedidoXtechOriginal.BLOQUEADO).ToString(),
                Descricao = SettingsEnum.StatusPedidoXtechOriginal.BLOQUEADO.GetDescription()
            });

            result.StatusPedidoXtechOriginal.Add(new StatusPedidoXtechOriginalSqlServer()
            {
                Id = ((int)SettingsEnum.StatusPedidoXtechOriginal.PRODUTO_DEVOLVIDO).ToString(),
                Descricao = SettingsEnum.StatusPedidoXtechOriginal.PRODUTO_DEVOLVIDO.GetDescription()
            });

            result.StatusPedidoXtechOriginal.Add(new StatusPedidoXtechOriginalSqlServer()
            {
                Id = ((int)SettingsEnum.StatusPedidoXtechOriginal.PRODUTO_REPOSTO).ToString(),
                Descricao = SettingsEnum.StatusPedidoXtechOriginal.PRODUTO_REPOSTO.GetDescription()
            });

            result.StatusPedidoXtechOriginal.Add(new StatusPedidoXtechOriginalSqlServer()
            {
                Id = ((int)SettingsEnum.StatusPedidoXtechOriginal.ENVIADO).ToString(),
                Descricao = SettingsEnum.StatusPedidoXtechOriginal.ENVIADO.GetDescription()
            });

            // TipoRelatorio is copied from DdTypeReport with the same Value-to-Id and
            // Text-to-Descricao mapping as the other Dd loops.
            foreach (var item in apps.DdTypeReport)
            {
                result.TipoRelatorio.Add(new TipoRelatorioSqlServer()
                {
                    Id = item.Value,
                    Descricao = item.Text
                });
            }

            // Second repository read, taking no filter. It runs only after all the earlier lists
            // are built, so a failure here discards them together with the partial result.
            foreach (var item in _segmentoRepository.ListarTodos())
            {
                // SegmentoResultSqlServer is the entry type for this list. Id is formatted with
                // ToString, as for partner groups, and a null Nome stays null.
                result.Segmento.Add(new SegmentoResultSqlServer()
                {
                    Id = item.Id.ToString(),
                    Descricao = item.Nome
                });
            }

            // TipoEnvioSms lists fourteen members. Its profile-mission entries are
            // MissaoPerfilSocial and MissaoPerfilCompleto, while TipoEmail further down uses
            // MissaoPerfil and MissaoPerfilCompleto. Each group reflects only the members written
            // into it.
            result.TipoEnvioSms.Add(new TipoEnvioSmsSqlServer()
            {
                Id = ((int)SettingsEnum.TipoEnvioSms.Automacao).ToString(),
                Descricao = SettingsEnum.TipoEnvioSms.Automacao.GetDescription()
            });

            result.TipoEnvioSms.Add(new TipoEnvioSmsSqlServer()
            {
                Id = ((int)SettingsEnum.TipoEnvioSms.Agendado).ToString(),
                Descricao = SettingsEnum.TipoEnvioSms.Agendado.GetDescription()
            });

            result.TipoEnvioSms.Add(new TipoEnvioSmsSqlServer()
            {
                Id = ((int)SettingsEnum.TipoEnvioSms.Manual).ToString(),
                Descricao = SettingsEnum.TipoEnvioSms.Manual.GetDescription()
            });

            result.TipoEnvioSms.Add(new TipoEnvioSmsSqlServer()
            {
                Id = ((int)SettingsEnum.TipoEnvioSms.Convite).ToString(),
                Descricao = SettingsEnum.TipoEnvioSms.Convite.GetDescription()
            });

            result.TipoEnvioSms.Add(new TipoEnvioSmsSqlServer()
            {
                Id = ((int)SettingsEnum.TipoEnvioSms.Indicacao).ToString(),
                Descricao = SettingsEnum.TipoEnvioSms.Indicacao.GetDescription()
            });

            result.TipoEnvioSms.Add(new TipoEnvioSmsSqlServer()
            {
                Id = ((int)SettingsEnum.TipoEnvioSms.Desafio).ToString(),
                Descricao = SettingsEnum.TipoEnvioSms.Desafio.GetDescription()
            });

            result.TipoEnvioSms.Add(new TipoEnvioSmsSqlServer()
            {
                Id = ((int)SettingsEnum.TipoEnvioSms.Geral).ToString(),
                Descricao = SettingsEnum.TipoEnvioSms.Geral.GetDescription()
            });

            result.TipoEnvioSms.Add(new TipoEnvioSmsSqlServer()
            {
                Id = ((int)SettingsEnum.TipoEnvioSms.NiverAmigo).ToString(),
                Descricao = SettingsEnum.TipoEnvioSms.NiverAmigo.GetDescription()
            });

            result.TipoEnvioSms.Add(new TipoEnvioSmsSqlServer()
            {
                Id = ((int)SettingsEnum.TipoEnvioSms.PerfilSocial).ToString(),
                Descricao = SettingsEnum.TipoEnvioSms.PerfilSocial.GetDescription()
            });

            result.TipoEnvioSms.Add(new TipoEnvioSmsSqlServer()
            {
                Id = ((int)SettingsEnum.TipoEnvioSms.ConteudoExclusivo).ToString(),
                Descricao = SettingsEnum.TipoEnvioSms.ConteudoExclusivo.GetDescription()
            });

            result.TipoEnvioSms.Add(new TipoEnvioSmsSqlServer()
            {
                Id = ((int)SettingsEnum.TipoEnvioSms.EnquetePesquisaSatisfacao).ToString(),
                Descricao = SettingsEnum.TipoEnvioSms.EnquetePesquisaSatisfacao.GetDescription()
            });

            result.TipoEnvioSms.Add(new TipoEnvioSmsSqlServer()
            {
                Id = ((int)SettingsEnum.TipoEnvioSms.MissaoPerfilSocial).ToString(),
                Descricao = SettingsEnum.TipoEnvioSms.MissaoPerfilSocial.GetDescription()
            });

            result.TipoEnvioSms.Add(new TipoEnvioSmsSqlServer()
            {
                Id = ((int)SettingsEnum.TipoEnvioSms.MissaoPerfilCompleto).ToString(),
                Descricao = SettingsEnum.TipoEnvioSms.MissaoPerfilCompleto.GetDescription()
            });

            result.TipoEnvioSms.Add(new TipoEnvioSmsSqlServer()
            {
                Id = ((int)SettingsEnum.TipoEnvioSms.Niver).ToString(),
                Descricao = SettingsEnum.TipoEnvioSms.Niver.GetDescription()
            });

            // TipoIndicacao gets three entries and TipoCupom, just below, gets one. The Cupom
            // member here and the Cupom member in TipoCupom belong to different enums, so their
            // Ids are not tied together.
            result.TipoIndicacao.Add(new TipoIndicacaoSqlServer()
            {
                Id = ((int)SettingsEnum.TipoIndicacao.Amigo).ToString(),
                Descricao = SettingsEnum.TipoIndicacao.Amigo.GetDescription()
            });

            result.TipoIndicacao.Add(new TipoIndicacaoSqlServer()
            {
                Id = ((int)SettingsEnum.TipoIndicacao.Cupom).ToString(),
                Descricao = SettingsEnum.TipoIndicacao.Cupom.GetDescription()
            });

            result.TipoIndicacao.Add(new TipoIndicacaoSqlServer()
            {
                Id = ((int)SettingsEnum.TipoIndicacao.Link).ToString(),
                Descricao = SettingsEnum.TipoIndicacao.Link.GetDescription()
            });

            result.TipoCupom.Add(new TipoCupomSqlServer()
            {
                Id = ((int)SettingsEnum.TipoCupom.Cupom).ToString(),
                Descricao = SettingsEnum.TipoCupom.Cupom.GetDescription()
            });

            // From here, twelve consecutive loops copy Dd lists from the shared DropDownSqlServer
            // instance into their own result lists, each mapping Value to Id and Text to
            // Descricao. An empty Dd list leaves its target empty without affecting the others. A
            // null one throws and ends the call.
            foreach (var item in apps.DdJetNeo)
            {
                result.StatusJetNeo.Add(new StatusJetNeoSqlServer()
                {
                    Id = item.Value,
                    Descricao = item.Text
                });
            }

            foreach (var item in apps.DdTiny)
            {
                result.StatusTiny.Add(new StatusTinySqlServer()
                {
                    Id = item.Value,
                    Descricao = item.Text
                });
            }

            // Same copy pattern. The order of the Dd list decides the order of this result list.
            foreach (var item in apps.DdDooca)
            {
                result.StatusDooca.Add(new StatusDoocaSqlServer()
                {
                    Id = item.Value,
                    Descricao = item.Text
                });
            }

            foreach (var item in apps.DdWooCommerceStatus)
            {
                result.StatusWooCommerce.Add(new StatusWooCommerceSqlServer()
                {
                    Id = item.Value,
                    Descricao = item.Text
                });
            }

            foreach (var item in apps.DdMagentoStatus)
            {
                result.StatusMagento.Add(new StatusMagentoSqlServer()
                {
                    Id = item.Value,
                    Descricao = item.Text
                });
            }

            foreach (var item in apps.DdStatusLojaIntegrada)
            {
                result.SituacaoPedidoLojaIntegrada.Add(new SituacaoPedidoLojaIntegradaSqlServer()
                {
                    Id = item.Value,
                    Descricao = item.Text
                });
            }

            foreach (var item in apps.DdWBuy)
            {
                result.StatusPedidoWBuy.Add(new StatusPedidoWBuySqlServer()
                {
                    Id = item.Value,
                    Descricao = item.Text
                });
            }

            foreach (var item in apps.DdIrrobaStatus)
            {
                // The target list is StatusIrroba, but the entries are
                // StatusPedidoIrrobaSqlServer. List names and entry type names do not follow one
                // rule, so check EnumsSqlServer before renaming either.
                result.StatusIrroba.Add(new StatusPedidoIrrobaSqlServer()
                {
                    Id = item.Value,
                    Descricao = item.Text
                });
            }

            foreach (var item in apps.DdEccosys)
            {
                result.StatusEccosys.Add(new StatusEccosysSqlServer()
                {
                    Id = item.Value,
                    Descricao = item.Text
                });
            }

            foreach (var item in apps.DdNuvem)
            {
                result.StatusNuvem.Add(new StatusPedidoNuvemSqlServer()
                {
                    Id = item.Value,
                    Descricao = item.Text
                });
            }

            foreach (var item in apps.DdShopify)
            {
                result.StatusShopify.Add(new StatusShopifySqlServer()
                {
                    Id = item.Value,
                    Descricao = item.Text
                });
            }

            // Last of the Dd copy loops. After this, every list is built from enum members,
            // literals or repositories.
            foreach (var item in apps.DdMoipPayments)
            {
                result.MoipPayments.Add(new MoipPaymentsSqlServer()
                {
                    Id = item.Value,
                    Descricao = item.Text
                });
            }

            // TipoEmail is the largest enum-backed group, with thirty-four members in this order.
            // A new member of SettingsEnum.TipoEmail needs its own block here before callers can
            // select it.
            result.TipoEmail.Add(new TipoEmailSqlServer()
            {
                Id = ((int)SettingsEnum.TipoEmail.Automacao).ToString(),
                Descricao = SettingsEnum.TipoEmail.Automacao.GetDescription()
            });

            result.TipoEmail.Add(new TipoEmailSqlServer()
            {
                Id = ((int)SettingsEnum.TipoEmail.ConfiguracaoEmail).ToString(),
                Descricao = SettingsEnum.TipoEmail.ConfiguracaoEmail.GetDescription()
            });

            result.TipoEmail.Add(new TipoEmailSqlServer()
            {
                Id = ((int)SettingsEnum.TipoEmail.Convite).ToString(),
                Descricao = SettingsEnum.TipoEmail.Convite.GetDescription()
            });

            result.TipoEmail.Add(new TipoEmailSqlServer()
            {
                Id = ((int)SettingsEnum.TipoEmail.Indicacao).ToString(),
                Descricao = SettingsEnum.TipoEmail.Indicacao.GetDescription()
            });

            result.TipoEmail.Add(new TipoEmailSqlServer()
            {
                Id = ((int)SettingsEnum.TipoEmail.MissaoPerfil).ToString(),
                Descricao = SettingsEnum.TipoEmail.MissaoPerfil.GetDescription()
            });

            result.TipoEmail.Add(new TipoEmailSqlServer()
            {
                Id = ((int)SettingsEnum.TipoEmail.MissaoPerfilCompleto).ToString(),
                Descricao = SettingsEnum.TipoEmail.MissaoPerfilCompleto.GetDescription()
            });

            result.TipoEmail.Add(new TipoEmailSqlServer()
            {
                Id = ((int)SettingsEnum.TipoEmail.Desafio).ToString(),
                Descricao = SettingsEnum.TipoEmail.Desafio.GetDescription()
            });

            result.TipoEmail.Add(new TipoEmailSqlServer()
            {
                Id = ((int)SettingsEnum.TipoEmail.Geral).ToString(),
                Descricao = SettingsEnum.TipoEmail.Geral.GetDescription()
            });

            result.TipoEmail.Add(new TipoEmailSqlServer()
            {
                Id = ((int)SettingsEnum.TipoEmail.ConteudoExclusivo).ToString(),
                Descricao = SettingsEnum.TipoEmail.ConteudoExclusivo.GetDescription()
            });

            result.TipoEmail.Add(new TipoEmailSqlServer()
            {
                Id = ((int)SettingsEnum.TipoEmail.PesquisaSatisfacao).ToString(),
                Descricao = SettingsEnum.TipoEmail.PesquisaSatisfacao.GetDescription()
            });

            result.TipoEmail.Add(new TipoEmailSqlServer()
            {
                Id = ((int)SettingsEnum.TipoEmail.Enquete).ToString(),
                Descricao = SettingsEnum.TipoEmail.Enquete.GetDescription()
            });

            result.TipoEmail.Add(new TipoEmailSqlServer()
            {
                Id = ((int)SettingsEnum.TipoEmail.PerfilSocial).ToString(),
                Descricao = SettingsEnum.TipoEmail.PerfilSocial.GetDescription()
            });

            result.TipoEmail.Add(new TipoEmailSqlServer()
            {
                Id = ((int)SettingsEnum.TipoEmail.VideoAulas).ToString(),
                Descricao = SettingsEnum.TipoEmail.VideoAulas.GetDescription()
            });

            result.TipoEmail.Add(new TipoEmailSqlServer()
            {
                Id = ((int)SettingsEnum.TipoEmail.Vendedores).ToString(),
                Descricao = SettingsEnum.TipoEmail.Vendedores.GetDescription()
            });

            result.TipoEmail.Add(new TipoEmailSqlServer()
            {
                Id = ((int)SettingsEnum.TipoEmail.ApiKey).ToString(),
                Descricao = SettingsEnum.TipoEmail.ApiKey.GetDescription()
            });

            result.TipoEmail.Add(new TipoEmailSqlServer()
            {
                Id = ((int)SettingsEnum.TipoEmail.Analytics).ToString(),
                Descricao = SettingsEnum.TipoEmail.Analytics.GetDescription()
            });

            result.TipoEmail.Add(new TipoEmailSqlServer()
            {
                Id = ((int)SettingsEnum.TipoEmail.Formulario).ToString(),
                Descricao = SettingsEnum.TipoEmail.Formulario.GetDescription()
            });

            result.TipoEmail.Add(new TipoEmailSqlServer()
            {
                Id = ((int)SettingsEnum.TipoEmail.Banners).ToString(),
                Descricao = SettingsEnum.TipoEmail.Banners.GetDescription()
            });

            result.TipoEmail.Add(new TipoEmailSqlServer()
            {
                Id = ((int)SettingsEnum.TipoEmail.Mensageria).ToString(),
                Descricao = SettingsEnum.TipoEmail.Mensageria.GetDescription()
            });

            result.TipoEmail.Add(new TipoEmailSqlServer()
            {
                Id = ((int)SettingsEnum.TipoEmail.Plan).ToString(),
                Descricao = SettingsEnum.TipoEmail.Plan.GetDescription()
            });

            result.TipoEmail.Add(new TipoEmailSqlServer()
            {
                Id = ((int)SettingsEnum.TipoEmail.Midia).ToString(),
                Descricao = SettingsEnum.TipoEmail.Midia.GetDescription()
            });

            result.TipoEmail.Add(new TipoEmailSqlServer()
            {
                Id = ((int)SettingsEnum.TipoEmail.Membro).ToString(),
                Descricao = SettingsEnum.TipoEmail.Membro.GetDescription()
            });

            result.TipoEmail.Add(new TipoEmailSqlServer()
            {
                Id = ((int)SettingsEnum.TipoEmail.Customizacao).ToString(),
                Descricao = SettingsEnum.TipoEmail.Customizacao.GetDescription()
            });

            result.TipoEmail.Add(new TipoEmailSqlServer()
            {
                Id = ((int)SettingsEnum.TipoEmail.Versao).ToString(),
                Descricao = SettingsEnum.TipoEmail.Versao.GetDescription()
            });

            // These TipoEmail entries differ only by member. The group ends with Segmento, after
            // which the method switches to literal entries.
            result.TipoEmail.Add(new TipoEmailSqlServer()
            {
                Id = ((int)SettingsEnum.TipoEmail.Gamificacao).ToString(),
                Descricao = SettingsEnum.TipoEmail.Gamificacao.GetDescription()
            });

            result.TipoEmail.Add(new TipoEmailSqlServer()
            {
                Id = ((int)SettingsEnum.TipoEmail.Modal).ToString(),
                Descricao = SettingsEnum.TipoEmail.Modal.GetDescription()
            });

            result.TipoEmail.Add(new TipoEmailSqlServer()
            {
                Id = ((int)SettingsEnum.TipoEmail.Premio).ToString(),
                Descricao = SettingsEnum.TipoEmail.Premio.GetDescription()
            });

            result.TipoEmail.Add(new TipoEmailSqlServer()
            {
                Id = ((int)SettingsEnum.TipoEmail.Relatorio).ToString(),
                Descricao = SettingsEnum.TipoEmail.Relatorio.GetDescription()
            });

            result.TipoEmail.Add(new TipoEmailSqlServer()
            {
                Id = ((int)SettingsEnum.TipoEmail.Integracao).ToString(),
                Descricao = SettingsEnum.TipoEmail.Integracao.GetDescription()
            });

            result.TipoEmail.Add(new TipoEmailSqlServer()
            {
                Id = ((int)SettingsEnum.TipoEmail.Usuario).ToString(),
                Descricao = SettingsEnum.TipoEmail.Usuario.GetDescription()
            });

            result.TipoEmail.Add(new TipoEmailSqlServer()
            {
                Id = ((int)SettingsEnum.TipoEmail.Afiliado).ToString(),
                Descricao = SettingsEnum.TipoEmail.Afiliado.GetDescription()
            });

            result.TipoEmail.Add(new TipoEmailSqlServer()
            {
                Id = ((int)SettingsEnum.TipoEmail.Cupom).ToString(),
                Descricao = SettingsEnum.TipoEmail.Cupom.GetDescription()
            });

            result.TipoEmail.Add(new TipoEmailSqlServer()
            {
                Id = ((int)SettingsEnum.TipoEmail.Nps).ToString(),
                Descricao = SettingsEnum.TipoEmail.Nps.GetDescription()
            });

            result.TipoEmail.Add(new TipoEmailSqlServer()
            {
                Id = ((int)SettingsEnum.TipoEmail.Segmento).ToString(),
                Descricao = SettingsEnum.TipoEmail.Segmento.GetDescription()
            });

            // MembroFiliais entries are literals. Descricao is a range label, and Id is a fixed
            // string written in the code rather than generated, so every call returns the same
            // Ids. Any value a caller has stored keeps matching only as long as these literals
            // stay unchanged.
            result.MembroFiliais.Add(new MembroFiliaisSqlServer() { Descricao = "1-5", Id = "fd6739d5-3602-4b96-8985-33126404c628", Ativo = true });

            // Each range gets its own fixed Id. Editing a label leaves its Id unchanged, while
            // editing an Id orphans any reference stored under the old one.
            result.MembroFiliais.Add(new MembroFiliaisSqlServer() { Descricao = "6-10", Id = "91c8cbed-bee7-4dfa-9f92-1b863dfc2a4b", Ativo = true });

            result.MembroFiliais.Add(new MembroFiliaisSqlServer() { Descricao = "11-15", Id = "1363daa0-8db4-43a6-931e-6117c0d78d80", Ativo = true });

            result.MembroFiliais.Add(new MembroFiliaisSqlServer() { Descricao = "16-20", Id = "f33e6156-b1bb-4961-a5d5-a3c2ccc55dfa", Ativo = true });

            result.MembroFiliais.Add(new MembroFiliaisSqlServer() { Descricao = "21-25", Id = "db78b8cb-857b-4238-a69c-5b50cd0894d0", Ativo = true });

            result.MembroFiliais.Add(new MembroFiliaisSqlServer() { Descricao = "26-30", Id = "d91e48aa-e24e-4f75-849b-6233fb2f5277", Ativo = true });

            // The seventh and last MembroFiliais entry. Unlike the enum-backed entries, which
            // leave Ativo at the entry type's default, all seven set Ativo to true explicitly.
            result.MembroFiliais.Add(new MembroFiliaisSqlServer() { Descricao = "Mais de 30", Id = "a1a2be79-7a83-4d2d-a6be-4e6e6ed93c91", Ativo = true });

            // NpsPerguntaTipo gets two literal entries, with fixed Ids and Ativo set to true, so
            // the same pair comes back on every call.
            result.NpsPerguntaTipo.Add(new NpsPerguntaTipoSqlServer() { Descricao = "Pesquisa de satisfação do cliente", Id = "e0dd53b9-1929-4f62-b8fa-ff50a6b4030f", Ativo = true });

            result.NpsPerguntaTipo.Add(new NpsPerguntaTipoSqlServer() { Descricao = "Pesquisas de fidelidade dos clientes", Id = "2e4bdbd4-e696-47fb-8024-31c5f03bb7cd", Ativo = true });

            // Third repository read. Id is assigned without ToString, so the row's Id and
            // PremioCategoriaSqlServer.Id share a compatible type. Rows are added in the order the
            // repository returns them.
            foreach (var item in _premioCategoriaRepository.ListarTodos())
            {
                result.PremioCategoria.Add(new PremioCategoriaSqlServer() { Id = item.Id, Descricao = item.Nome });
            }

            // Last repository read. This copies the row's Descricao property, whereas the other
            // repository-backed lists take their label from Nome.
            foreach (var item in _membroNosEncontrouRepository.ListarTodos())
            {
                result.MembroNosEncontrou.Add(new MembroNosEncontrouSqlServer() { Id = item.Id, Descricao = item.Descricao });
            }

            // The next nine blocks follow the cast-and-describe pattern over a single enum. Their
            // order here is the order callers receive.
            result.StatusBetalabs.Add(new StatusBetalabsSqlServer()
            {
                Id = ((int)SettingsEnum.Betalabs.EnviarEmail).ToString(),
                Descricao = SettingsEnum.Betalabs.EnviarEmail.GetDescription()
            });

            result.StatusBetalabs.Add(new StatusBetalabsSqlServer()
            {
                Id = ((int)SettingsEnum.Betalabs.EnviarSms).ToString(),
                Descricao = SettingsEnum.Betalabs.EnviarSms.GetDescription()
            });

            result.StatusBetalabs.Add(new StatusBetalabsSqlServer()
            {
                Id = ((int)SettingsEnum.Betalabs.EnviarPush).ToString(),
                Descricao = SettingsEnum.Betalabs.EnviarPush.GetDescription()
            });

            result.StatusBetalabs.Add(new StatusBetalabsSqlServer()
            {
                Id = ((int)SettingsEnum.Betalabs.RefreshBancos).ToString(),
                Descricao = SettingsEnum.Betalabs.RefreshBancos.GetDescription()
            });

            result.StatusBetalabs.Add(new StatusBetalabsSqlServer()
            {
                Id = ((int)SettingsEnum.Betalabs.Rascunho).ToString(),
                Descricao = SettingsEnum.Betalabs.Rascunho.GetDescription()
            });

            result.StatusBetalabs.Add(new StatusBetalabsSqlServer()
            {
                Id = ((int)SettingsEnum.Betalabs.Adicao).ToString(),
                Descricao = SettingsEnum.Betalabs.Adicao.GetDescription()
            });

            result.StatusBetalabs.Add(new StatusBetalabsSqlServer()
            {
                Id = ((int)SettingsEnum.Betalabs.Publicadas).ToString(),
                Descricao = SettingsEnum.Betalabs.Publicadas.GetDescription()
            });

            result.StatusBetalabs.Add(new StatusBetalabsSqlServer()
            {
                Id = ((int)SettingsEnum.Betalabs.Pendentes).ToString(),
                Descricao = SettingsEnum.Betalabs.Pendentes.GetDescription()
            });

            result.StatusBetalabs.Add(new StatusBetalabsSqlServer()
            {
                Id = ((int)SettingsEnum.Betalabs.Arquivada).ToString(),
                Descricao = SettingsEnum.Betalabs.Arquivada.GetDescription()
            });

            // Plans are literals: Id is a fixed numeric string, Price a decimal literal, and
            // Descricao repeats the price as text. Nothing ties Price to that text, so changing
            // one without the other makes them disagree. In this first entry both currently read
            // 99.90.
            result.Plans.Add(new PlanSqlServer() { Id = "1534815852", Price = 99.90m, Descricao = "Fidelizar (R$ 99,90) - de 1 a 5 mil clientes" });

            result.Plans.Add(new PlanSqlServer() { Id = "1557714597", Price = 159.90m, Descricao = "Fidelizar (R$ 159,90) - de 5 a 50 mil clientes" });

            // Three plans in total. Unlike most other entries, these set Price and leave Ativo at
            // its default. Callers receive them in ascending price order only because the blocks
            // are written that way.
            result.Plans.Add(new PlanSqlServer() { Id = "1557714626", Price = 399.90m, Descricao = "Fidelizar (R$ 399,90) - até 250 mil clientes" });

            // These seven status entries use text codes as Id instead of integer strings, and each
            // sets Ativo to true. A caller must treat this list's Ids as plain strings rather than
            // parse them as numbers.
            result.Vtex.Add(new VtexSqlServer()
            {
                Id = "waiting-for-sellers-confirmation",
                Descricao = "Aguardando autorização para despachar",
                Ativo = true
            });

            result.Vtex.Add(new VtexSqlServer()
            {
                Id = "payment-pending",
                Descricao = "Pagamento pendente",
                Ativo = true
            });

            result.Vtex.Add(new VtexSqlServer()
            {
                Id = "payment-approved",
                Descricao = "Pagamento aprovado",
                Ativo = true
            });

            result.Vtex.Add(new VtexSqlServer()
            {
                Id = "ready-for-handling",
                Descricao = "Pronto para o manuseio",
                Ativo = true
            });

            result.Vtex.Add(new VtexSqlServer()
            {
                Id = "handling",
                Descricao = "Preparando entrega",
                Ativo = true
            });

            result.Vtex.Add(new VtexSqlServer()
            {
                Id = "invoiced",
                Descricao = "Faturado",
                Ativo = true
            });

            // The last status entry of the final list. The list order mirrors the block order, not
            // any alphabetical or numeric order.
            result.Vtex.Add(new VtexSqlServer()
            {
                Id = "canceled",
                Descricao = "Cancelado",
                Ativo = true
            });

            // Returns the instance created at the start. The service keeps no reference to it, so
            // each call gives the caller a separate object built from scratch.
            return result;
        }
    }
}
