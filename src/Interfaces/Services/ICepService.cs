/*
 * Contract for Cep entities: list all, fetch one by a string, add one, and list strings between a
 * start and an end cep.
 */
using LordaVio.Shared.Domain.Entities;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface ICepService
    {
        IList<Cep> Listar();
        Cep Obter(string cep);
        IList<string> Listar(string cepInicio, string cepFim);
        void Adicionar(Cep document);
    }
}
