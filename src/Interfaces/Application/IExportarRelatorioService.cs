/*
 * Contract for report export. Solicitar takes an ExportarRelatorioViewModel, Exportar and
 * ExportarFila take no arguments, and ExportarPositiva takes a responsavelCadastro string, a
 * membroPaiId and a long limit.
 */
using LordaVio.Shared.Domain.ViewModels;
using System;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IExportarRelatorioService
    {
        void Solicitar(ExportarRelatorioViewModel request);
        void Exportar();
        void ExportarFila();
        void ExportarPositiva(string responsavelCadastro, Guid membroPaiId, long limit);
    }
}
