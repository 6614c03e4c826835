/*
 * Single lookup returning an Lgpd entity for a tipo and documento string pair.
 */
using LordaVio.Shared.Domain.Entities.Generico;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface ILgpdService
    {
        Lgpd Listar(string tipo, string documento);
    }
}
