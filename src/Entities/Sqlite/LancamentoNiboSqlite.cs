/*
 * Links an IdIugu record with an IdNibo entry, and optionally an IdTaxa, under a Chave built by
 * Util.EncryptOne; Baixa is an int.
 */
using LordaVio.Shared.Packages.Common.Helpers;
using System;

namespace LordaVio.Shared.Domain.Entities.Sqlite
{
    public class LancamentoNiboSqlite : BaseSqlite
    {
        public string IdIugu { get; set; }
        public string IdNibo { get; set; }
        public string IdTaxa { get; set; }
        public string Chave { get; set; }
        public int Baixa { get; set; }

        /// <summary>
        /// Throws unless obj has both IdNibo and IdIugu. The key input is "yyyy-MM:IdNibo:IdIugu",
        /// taken from DateTime.Now, the local clock rather than Util.DataHoraBrasilia, so the same
        /// pair yields a different Chave each month.
        /// </summary>
        public void PreencherChave(LancamentoNiboSqlite obj)
        {
            if (string.IsNullOrWhiteSpace(obj.IdNibo) || string.IsNullOrWhiteSpace(obj.IdIugu))
            {
                throw new Exception("Informe o id da fatura e do recebimento.");
            }

            this.Chave = Util.EncryptOne(DateTime.Now.ToString("yyyy-MM") + ":" + obj.IdNibo + ":" + obj.IdIugu);
        }

        /// <summary>
        /// Same as PreencherChave with ":" plus IdTaxa appended. A null or empty IdTaxa is not
        /// rejected and leaves a trailing ":".
        /// </summary>
        public void PreencherChaveTaxa(LancamentoNiboSqlite obj)
        {
            if (string.IsNullOrWhiteSpace(obj.IdNibo) || string.IsNullOrWhiteSpace(obj.IdIugu))
            {
                throw new Exception("Informe o id da fatura e do recebimento.");
            }

            this.Chave = Util.EncryptOne(DateTime.Now.ToString("yyyy-MM") + ":" + obj.IdNibo + ":" + obj.IdIugu + ":" + obj.IdTaxa);
        }
    }
}
