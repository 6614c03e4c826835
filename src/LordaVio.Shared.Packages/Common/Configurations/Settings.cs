using System;

namespace LordaVio.Shared.Packages.Common.Configurations
{
    public static class Settings
    {
        public static readonly Guid GrupoParceiroTrayId = new Guid("6c0f0000-0000-4000-8000-000000000001");
        public static readonly Guid GrupoParceiroTrayCorpId = new Guid("6c0f0000-0000-4000-8000-000000000002");
        public static readonly Guid GrupoParceiroDoocaId = new Guid("6c0f0000-0000-4000-8000-000000000003");
        public static readonly Guid GrupoParceiroNuvemId = new Guid("6c0f0000-0000-4000-8000-000000000004");
        public static readonly Guid GrupoParceiroBwCenterId = new Guid("6c0f0000-0000-4000-8000-000000000005");
        public static readonly Guid GrupoParceiroJetNeoId = new Guid("6c0f0000-0000-4000-8000-000000000006");
        public static readonly Guid GrupoParceiroWooCommerceId = new Guid("6c0f0000-0000-4000-8000-000000000007");
        public static readonly Guid GrupoParceiroWBuyId = new Guid("6c0f0000-0000-4000-8000-000000000008");
        public static readonly Guid GrupoParceiroVtexId = new Guid("6c0f0000-0000-4000-8000-000000000009");
        public static readonly Guid GrupoParceiroLojaIntegradaId = new Guid("6c0f0000-0000-4000-8000-000000000010");
        public static readonly Guid GrupoParceiroBetalabsId = new Guid("6c0f0000-0000-4000-8000-000000000011");
        public static readonly Guid GrupoParceiroYampiId = new Guid("6c0f0000-0000-4000-8000-000000000012");
        public static readonly Guid GrupoParceiroTinyId = new Guid("6c0f0000-0000-4000-8000-000000000013");
        public static readonly Guid GrupoParceiroSimplo7Id = new Guid("6c0f0000-0000-4000-8000-000000000014");
        public static readonly Guid GrupoParceiroShopifyId = new Guid("6c0f0000-0000-4000-8000-000000000015");
        public static readonly Guid GrupoParceiroMagentoId = new Guid("6c0f0000-0000-4000-8000-000000000016");
        public static readonly Guid GrupoParceiroKruzerId = new Guid("6c0f0000-0000-4000-8000-000000000017");
        public static readonly Guid GrupoParceiroIrrobaId = new Guid("6c0f0000-0000-4000-8000-000000000018");
        public static readonly Guid GrupoParceiroEcomPlusId = new Guid("6c0f0000-0000-4000-8000-000000000019");
        public static readonly Guid GrupoParceiroCartPandaId = new Guid("6c0f0000-0000-4000-8000-000000000020");
        public static readonly Guid GrupoParceiroBlingId = new Guid("6c0f0000-0000-4000-8000-000000000021");
        public static readonly Guid GrupoParceiroXtechId = new Guid("6c0f0000-0000-4000-8000-000000000022");
        public static readonly Guid GrupoParceiroVndaId = new Guid("6c0f0000-0000-4000-8000-000000000023");
        public static readonly Guid GrupoParceiroVhsysId = new Guid("6c0f0000-0000-4000-8000-000000000024");
        public static readonly Guid GrupoParceiroOmieId = new Guid("6c0f0000-0000-4000-8000-000000000025");
        public static readonly Guid GrupoParceiroLojaFisicaId = new Guid("6c0f0000-0000-4000-8000-000000000026");

        public static readonly Guid PremioCategoriaIdPorcentagem = new Guid("9a7e0000-0000-4000-8000-000000000001");
        public static readonly Guid PremioCategoriaIdFixo = new Guid("9a7e0000-0000-4000-8000-000000000002");
        public static readonly Guid PremioCategoriaIdFreteGratis = new Guid("9a7e0000-0000-4000-8000-000000000003");
        public static readonly Guid PremioCategoriaIdProduto = new Guid("9a7e0000-0000-4000-8000-000000000004");
        public static readonly Guid PremioCategoriaIdProdutoManual = new Guid("9a7e0000-0000-4000-8000-000000000005");
        public static readonly Guid PremioCategoriaIdCashback = new Guid("9a7e0000-0000-4000-8000-000000000006");
        public static readonly Guid PremioCategoriaIdOutros = new Guid("9a7e0000-0000-4000-8000-000000000007");
    }
}
