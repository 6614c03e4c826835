/*
 * Contract for CDN entries. Adicionar takes a Cdns and returns a CdnsResult, Obter looks up by
 * chave, and Listar narrows by chave plus extensao.
 */
using LordaVio.Shared.Domain.Entities.Generico;
using LordaVio.Shared.Packages.Common.Models;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface ICdnService
    {
        CdnsResult Adicionar(Cdns cdns);
        CdnsResult Obter(string chave);
        IList<CdnsResult> Listar(string chave, string extensao);
    }
}
