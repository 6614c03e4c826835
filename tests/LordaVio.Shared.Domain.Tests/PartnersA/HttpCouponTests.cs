/*
 * Checks the order of validation in the Coupon calls of three platforms. The prize must exist for
 * the shop, and WBuy must support its kind, before any points move. Only the Nuvemshop success
 * path is followed to the HTTP request. A local HttpListener receives that request and echoes the
 * posted coupon back as the created one.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using LordaVio.Shared.Domain.Interfaces.Services;
using Newtonsoft.Json.Linq;
using Xunit;

namespace LordaVio.Shared.Domain.Tests.PartnersA
{
    /// <summary>
    /// Nuvemshop's, Loja Integrada's and WBuy's Coupon post the coupon over HTTP to a host they name
    /// themselves (nuvemshop_url_api, lojaintegrada_url, https://api.wbuy.com.br/v1/): tested up to that call;
    /// Nuvemshop's also through a local server that nuvemshop_url_api points at.
    /// </summary>
    public class HttpCouponTests
    {
        [Theory]
        [InlineData("NuvemShop")]
        [InlineData("LojaIntegrada")]
        [InlineData("WBuy")]
        public void A_prize_the_shop_does_not_have_is_refused_before_the_platform_is_called(string platform)
        {
            var resgate = new Resgate(saldo: 500);

            // A fresh Guid names no prize, and the answer is the balance message, with nothing
            // debited.
            var erro = Assert.Throws<Exception>(() => Coupon(resgate, platform, Guid.NewGuid()));

            Assert.Equal("Desculpe, seu saldo é insuficiente para realizar este resgate. Tente outro prêmio", erro.Message);
            Assert.Empty(resgate.Lancamentos);
        }

        [Fact]
        public void WBuy_has_no_coupon_for_a_product_prize()
        {
            var resgate = new Resgate(saldo: 500);

            // The product prize costs 100 of the 500 points, so the refusal comes from its kind,
            // not from the balance.
            var erro = Assert.Throws<Exception>(() => Coupon(resgate, "WBuy", resgate.Premio("other", 100, 0, "p-1")));

            Assert.Equal("Tipo de cupom inválido", erro.Message);
            Assert.Empty(resgate.Lancamentos);
        }

        [Fact]
        public void A_coupon_Nuvemshop_creates_is_redeemed()
        {
            // Listening on port 0 makes the system choose a free port. The listener is then
            // stopped so that the HttpListener can take that port.
            var porta = new TcpListener(IPAddress.Loopback, 0);
            porta.Start();
            var endereco = $"http://127.0.0.1:{((IPEndPoint)porta.LocalEndpoint).Port}/";
            porta.Stop();
            using var nuvemshop = new HttpListener();
            nuvemshop.Prefixes.Add(endereco);
            nuvemshop.Start();
            // The variable is set for the whole process, so the client builds its request URL from
            // this address plus "v1".
            Environment.SetEnvironmentVariable("nuvemshop_url_api", endereco + "v1");
            // Nuvemshop answers 201 with the coupon it created
            var recebido = Task.Run(() =>
            {
                // GetContext blocks until the single request arrives. Its body is returned with
                // status 201, and the path and parsed body are kept for the assertions.
                var contexto = nuvemshop.GetContext();
                var cupom = new StreamReader(contexto.Request.InputStream).ReadToEnd();
                contexto.Response.StatusCode = 201;
                contexto.Response.OutputStream.Write(Encoding.UTF8.GetBytes(cupom));
                contexto.Response.Close();
                return (contexto.Request.Url.AbsolutePath, JObject.Parse(cupom));
            });
            var resgate = new Resgate(saldo: 500);

            // The fixed prize costs 200 of the 500 points; "loja" and "token" are the shop id and
            // token handed to the client.
            var codigo = resgate.Get<INuvemShopService>().Coupon(resgate.Premio("fixed", 200, 15), Resgate.Documento, resgate.StoreId, "loja", "token", resgate.Membro)["code"];

            var (caminho, enviado) = recebido.Result;
            // The path is "/v1/" plus the shop id plus "/coupons", and a fixed prize is posted
            // with type "absolute".
            Assert.Equal(("/v1/loja/coupons", "absolute"), (caminho, (string)enviado["type"]));
            // The code the client returns is the one it posted, since the echo sends the same body
            // back.
            Assert.Equal(codigo, (string)enviado["code"]);
            Assert.Equal(-200m, Assert.Single(resgate.Lancamentos).Pontos);
            Assert.Equal(codigo, Assert.Single(resgate.Cupons).Codigo);
        }

        /// <summary>
        /// Routes a prize to each platform's own Coupon overload with placeholder credentials. Any
        /// name other than NuvemShop or LojaIntegrada goes to WBuy.
        /// </summary>
        private static object Coupon(Resgate resgate, string platform, Guid premioId) => platform switch
        {
            "NuvemShop" => resgate.Get<INuvemShopService>().Coupon(premioId, Resgate.Documento, resgate.StoreId, "loja", "token", resgate.Membro),
            "LojaIntegrada" => resgate.Get<ILojaIntegradaService>().Coupon(premioId, Resgate.Documento, resgate.StoreId, "chave", resgate.Membro),
            _ => resgate.Get<IWBuyService>().Coupon(premioId, Resgate.Documento, resgate.StoreId, "usuario", "senha", resgate.Membro)
        };
    }
}
