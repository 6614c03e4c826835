/*
 * Groups personal and consent data per store. Lgpd wraps a collection of LgpdDadosLoja records.
 * Each record holds identity, company, address and contact fields and three consent flags. The
 * constructor starts the collection empty.
 */
namespace LordaVio.Shared.Domain.Entities.Generico
{
    using System.Collections.Generic;

    public class Lgpd
    {
        public Lgpd()
        {
            LgpdDadosLoja = new List<LgpdDadosLoja>(0);
        }

        /// <summary>
        /// Virtual, so a subclass may override it. The setter can still assign null, so only the
        /// constructor guarantees a non-null value.
        /// </summary>
        public virtual ICollection<LgpdDadosLoja> LgpdDadosLoja { get; set; }
    }

    public class LgpdDadosLoja
    {
        /// <summary>
        /// The store id is a string here, while Cdns and the PostgreSQL entities use a Guid.
        /// </summary>
        public string StoreId { get; set; }

        public string Document { get; set; }

        public string Name { get; set; }

        public string Firstname { get; set; }

        public string Lastname { get; set; }

        /// <summary>
        /// Nullable, so an unknown birth date stays null rather than DateTime.MinValue.
        /// </summary>
        public System.DateTime? Birthdate { get; set; }

        public string CnpjCompany { get; set; }

        public string CompanyName { get; set; }

        /// <summary>
        /// The three bool consent flags are false unless set.
        /// </summary>
        public bool IAcceptRegulation { get; set; }

        public bool IAgreeToReceiveEmail { get; set; }

        public bool IAgreeToReceiveSms { get; set; }

        public string Sex { get; set; }

        public string Address { get; set; }

        public string Number { get; set; }

        public string Complement { get; set; }

        public string City { get; set; }

        public string District { get; set; }

        public string ZipCode { get; set; }

        public string State { get; set; }

        public string Longitude { get; set; }

        public string Latitude { get; set; }

        public string Telephone { get; set; }

        public string Branch { get; set; }

        public string Cellphone { get; set; }

        public string Email { get; set; }

        public string Note { get; set; }
    }
}
