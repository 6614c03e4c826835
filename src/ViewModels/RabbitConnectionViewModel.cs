/*
 * Builds queue name strings and carries an application name and version. Eight methods join a
 * fixed uppercase prefix to a Guid. Two pass caller text through Util.ToUpperCase after a LOJA- or
 * CUSTOMIZADA- prefix. None reads instance state.
 */
using System;
using LordaVio.Shared.Packages.Common.Helpers;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class RabbitConnectionViewModel
    {
        public string ApplicationName { get; set; }
        
        public string Version { get; set; }

        /// <summary>
        /// Guid interpolation uses the default D format of lowercase hex with hyphens, so names
        /// look like UPLOAD-CUPOM- followed by 36 characters; the same Guid always yields the same
        /// name.
        /// </summary>
        public string QueueUploadCupom(Guid membroPaiId)
        {
            return $"UPLOAD-CUPOM-{membroPaiId}";
        }
        
        public string QueueUploadVenda(Guid membroPaiId)
        {
            return $"UPLOAD-VENDA-{membroPaiId}";
        }
        
        public string QueueUploadCliente(Guid membroPaiId)
        {
            return $"UPLOAD-CLIENTE-{membroPaiId}";
        }

        public string QueueBemVindo(Guid membroPaiId)
        {
            return $"BEM-VINDO-{membroPaiId}";
        }

        public string QueueAniversario(Guid membroPaiId)
        {
            return $"ANIVERSARIO-{membroPaiId}";
        }

        public string QueueSaldo(Guid membroPaiId)
        {
            return $"SALDO-{membroPaiId}";
        }

        public string QueueResgate(Guid membroPaiId)
        {
            return $"RESGATE-{membroPaiId}";
        }

        public string QueueIndicacao(Guid membroPaiId)
        {
            return $"INDICACAO-{membroPaiId}";
        }

        public string QueueCadastroLoja(string queue)
        {
            return $"LOJA-{Util.ToUpperCase(queue)}";
        }
        
        public string QueueCustomizada(string queue)
        {
            return $"CUSTOMIZADA-{Util.ToUpperCase(queue)}";
        }
    }
}
