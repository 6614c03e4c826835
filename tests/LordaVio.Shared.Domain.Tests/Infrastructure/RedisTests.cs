/*
 * Checks a Redis cache service against the local server, through a repository that writes and
 * reads plain strings. The first test reads the raw stored values directly and expects two things.
 * AdicionarOuAtualizarAsync should keep the base64 of the value's UTF-8 bytes, while StringSet
 * keeps JSON. Both must still read back as the original. The second test checks the service's
 * messages for a missing value and for a missing key. Keys carry a GUID, and the written ones are
 * deleted in finally.
 */
using System;
using System.Threading.Tasks;
using LordaVio.Shared.Data.Redis;
using LordaVio.Shared.Domain.Application.Redis;
using LordaVio.Shared.Domain.ViewModels;
using StackExchange.Redis;
using Xunit;

namespace LordaVio.Shared.Domain.Tests.Infrastructure
{
    public class RedisTests
    {
        /// <summary>The caller's Redis repository, on the real server.</summary>
        private sealed class Repositorio : IRedisRepository
        {
            private readonly IDatabase _banco;

            public Repositorio(IDatabase banco)
            {
                _banco = banco;
            }

            public async Task<RedisResultado> AdicionarAsync(RedisResultado resultado)
            {
                // Overwrites any existing value and sets no expiry.
                await _banco.StringSetAsync(resultado.Key, resultado.Value);
                return resultado;
            }

            public async Task<RedisResultado> ObterAsync(string key)
            {
                var valor = await _banco.StringGetAsync(key);
                // IsNull separates a missing key from an empty value, so a missing key gives null
                // instead of a result with an empty Value.
                return valor.IsNull ? null : new RedisResultado { Key = key, Value = valor };
            }
        }

        private sealed class Saldo
        {
            public string Loja { get; set; }
            public int Pontos { get; set; }
        }

        /// <summary>
        /// Shares the one connection from RedisLocal across every test.
        /// </summary>
        private static readonly IDatabase Banco = RedisLocal.Conexao.GetDatabase();

        [Fact]
        public async Task O_que_a_cache_guarda_volta_igual_e_fica_no_Redis_em_base64_ou_em_json()
        {
            var redis = new RedisService(new Repositorio(Banco), RedisLocal.Conexao);
            var cliente = "teste:cliente:" + Guid.NewGuid().ToString("N");
            var saldo = "teste:saldo:" + Guid.NewGuid().ToString("N");
            const string valor = "{\"nome\":\"João\",\"loja\":\"azul\"}";
            try
            {
                await redis.AdicionarOuAtualizarAsync(new RedisResultado { Key = cliente, Value = valor });
                redis.StringSet(new RedisViewModel { Database = Banco, Key = saldo, Value = new Saldo { Loja = "verde", Pontos = 80 } });

                // Read without going through the service: the stored text is the base64 of the
                // value's UTF-8 bytes, not the JSON itself.
                Assert.Equal(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(valor)), (string)Banco.StringGet(cliente));
                Assert.Equal(valor, (await redis.ObterAsync(cliente)).Value);
                // Saldo is serialized with its property names as declared and with no whitespace.
                Assert.Equal("{\"Loja\":\"verde\",\"Pontos\":80}", redis.StringGet(new RedisViewModel { Database = Banco, Key = saldo }));
                Assert.Equal(80, redis.StringGet<Saldo>(new RedisViewModel { Database = Banco, Key = saldo }).Pontos);
            }
            finally
            {
                // Both keys are removed in one call, even when an assertion has failed.
                Banco.KeyDelete(new RedisKey[] { cliente, saldo });
            }
        }

        [Fact]
        public async Task A_cache_recusa_chave_sem_valor_e_avisa_quando_nao_ha_registro()
        {
            var redis = new RedisService(new Repositorio(Banco), RedisLocal.Conexao);

            // The key has no Value set; the service must throw before anything is written.
            var semValor = await Assert.ThrowsAsync<Exception>(() => redis.AdicionarOuAtualizarAsync(new RedisResultado { Key = "teste:" + Guid.NewGuid() }));
            // A fresh GUID key has never been written, so the lookup finds nothing.
            var semRegistro = await Assert.ThrowsAsync<Exception>(() => redis.ObterAsync("teste:" + Guid.NewGuid()));

            Assert.Equal(("Informe o valor da chave.", "Nenhum registro encontrado."), (semValor.Message, semRegistro.Message));
        }
    }
}
