/*
 * Declares a contract that builds outgoing mail as SendDefaultModels. Every builder takes a view
 * model except the parameterless Relatorio. The contract also exposes a FileSettings property.
 */
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Mail;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IPreparaEmailService
    {
        SendDefaultModels ReportDiario(PreparaEmailViewModel model);
        SendDefaultModels BemVindoLoja(BemVindoLojaPreparaEmailViewModel model);
        SendDefaultModels Relatorio();
        SendDefaultModels Mensagem(PreparaEmailMessageViewModel model);
        SendDefaultModels ConviteComunidade(ComunidadePreparaEmailViewModel model);
        SendDefaultModels AcoesDiarias(PreparaEmailViewModel model);
        SendDefaultModels EsqueciSenhaAtentende(PreparaEmailViewModel model);
        SendDefaultModels EsqueciSenha(PreparaEmailViewModel model);
        /// <summary>
        /// FileSettings is get-only here, so callers can read the FileSettingsModels but cannot
        /// replace it through this interface.
        /// </summary>
        FileSettingsModels FileSettings { get; }
        SendDefaultModels BemVindo(PreparaEmailViewModel model);
        SendDefaultModels Indicacao(PreparaEmailViewModel model);
        SendDefaultModels FelizAniversario(PreparaEmailViewModel model);
        SendDefaultModels SaldoDePontos(PreparaEmailViewModel model);
        SendDefaultModels Resgate(PreparaEmailViewModel model);
        /// <summary>
        /// The two Antigo builders are the only ones that take AprovarResgateAntigoViewModel. Most
        /// other builders take PreparaEmailViewModel, while BemVindoLoja, Mensagem and
        /// ConviteComunidade each take their own view model type.
        /// </summary>
        SendDefaultModels MensagemLojaFidelidadeAntigo(AprovarResgateAntigoViewModel obj);
        SendDefaultModels MensagemFidelidadeAntigo(AprovarResgateAntigoViewModel obj);
    }
}
