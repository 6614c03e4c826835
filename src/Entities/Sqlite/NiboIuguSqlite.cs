/*
 * Pairs an IdIugu with an IdNibo and a Cnpj, under a Chave derived from all three.
 */
using LordaVio.Shared.Packages.Common.Helpers;
using System;

namespace LordaVio.Shared.Domain.Entities.Sqlite
{
    public class NiboIuguSqlite : BaseSqlite
    {
        public string IdNibo { get; set; }
        public string IdIugu { get; set; }
        public string Cnpj { get; set; }
        public string Chave { get; set; }

        /// <summary>
        /// Throws unless all three of obj's IdIugu, IdNibo and Cnpj are non-blank. It then sets
        /// Chave to Util.EncryptTwo of the three joined in that order with no separator.
        /// </summary>
        public void PreencherChave(NiboIuguSqlite obj)
        {
            if (string.IsNullOrWhiteSpace(obj.IdIugu) || string.IsNullOrWhiteSpace(obj.IdNibo) || string.IsNullOrWhiteSpace(obj.Cnpj))
            {
                throw new Exception("Informe o Id do Iugu, Id do NIbo e CNPJ/CPF.");
            }

            this.Chave = Util.EncryptTwo(obj.IdIugu + obj.IdNibo + obj.Cnpj);
        }
    }
}
