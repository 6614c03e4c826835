/*
 * Declares only an empty constructor; everything else it has comes from BaseEnums.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.Generico
{
    public class StatusYampi : BaseEnums
    {
        public StatusYampi()
        {
        }        
    }
}
