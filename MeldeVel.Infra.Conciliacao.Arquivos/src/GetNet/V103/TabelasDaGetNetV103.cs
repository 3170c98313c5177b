/*
 * Extends the lookup tables of the base TabelasDaGetNet with twelve adjustment codes, 14 through
 * 25, all under operadora "007". Each of the three overrides first calls its base method, then
 * appends entries built from the same private list. Motivos are appended as they are, tipos are
 * copied field by field, and motivo-to-tipo pairs link each code to the tipo with the same code.
 * No check is made for codes the base lists already hold, so such codes would appear twice.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.GetNet.V101;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.GetNet.V103
{
    public class TabelasDaGetNetV103 : TabelasDaGetNet
    {
        public override List<MotivoAjusteCartao> ObterMotivosDeAjuste()
        {
            // ObterMotivosDeAjusteIncluidosNaV103 builds a fresh list on every call, so the
            // MotivoAjusteCartao objects appended here are not shared between calls.
            var motivoV103 = ObterMotivosDeAjusteIncluidosNaV103();

            var motivos = base.ObterMotivosDeAjuste();
            // The list returned by the base is extended in place and returned, with the base
            // entries first and the twelve new ones after them.
            motivos.AddRange(motivoV103);

            return motivos;
        }

        public override List<TipoAjusteCartao> ObterTipoDeAjuste()
        {
            var tipoDeAjustesV103 = ObterMotivosDeAjusteIncluidosNaV103();

            var tiposAjustes = base.ObterTipoDeAjuste();

            foreach (var tipoAjusteCartao in tipoDeAjustesV103)
            {
                // Codigo, Operadora and Descricao are copied into a new TipoAjusteCartao, so each
                // tipo keeps the space-padded description of its motivo.
                tiposAjustes.Add(new TipoAjusteCartao
                {
                    Codigo = tipoAjusteCartao.Codigo,
                    Operadora = tipoAjusteCartao.Operadora,
                    Descricao = tipoAjusteCartao.Descricao
                });
            }

            return tiposAjustes;
        }

        public override List<TipoMotivoAjusteCartao> ObterRelacaoDeMotivoDeAjusteETipoDeAjuste()
        {
            var tipoDeAjustesV103 = ObterMotivosDeAjusteIncluidosNaV103();

            var relacaoMotivoTipoDeAjustes = base.ObterRelacaoDeMotivoDeAjusteETipoDeAjuste();

            foreach (var tipoAjusteCartao in tipoDeAjustesV103)
            {
                // MotivoAjuste and TipoAjuste both take the same code, so for operadora 007 motivo
                // 16 pairs with tipo 16.
                relacaoMotivoTipoDeAjustes.Add(new TipoMotivoAjusteCartao()
                {
                    MotivoAjuste = tipoAjusteCartao.Codigo,
                    Operadora = tipoAjusteCartao.Operadora,
                    TipoAjuste = tipoAjusteCartao.Codigo
                });
            }

            return relacaoMotivoTipoDeAjustes;
        }

        private static List<MotivoAjusteCartao> ObterMotivosDeAjusteIncluidosNaV103()
        {
            // The Descricao values keep their trailing spaces, so any comparison or display sees
            // the padded text, not a trimmed one.
            var tipoDeAjustesV103 = new List<MotivoAjusteCartao>()
            {
                new MotivoAjusteCartao{Codigo = "14", Operadora = "007", Descricao = "Plataforma Digital                 "},
                new MotivoAjusteCartao{Codigo = "15", Operadora = "007", Descricao = "GetData                            "},
                new MotivoAjusteCartao{Codigo = "16", Operadora = "007", Descricao = "Reversão de Chargeback             "},
                new MotivoAjusteCartao{Codigo = "17", Operadora = "007", Descricao = "Liquidação de Gravame              "},
                new MotivoAjusteCartao{Codigo = "18", Operadora = "007", Descricao = "Débito de Cessão                   "},
                new MotivoAjusteCartao{Codigo = "19", Operadora = "007", Descricao = "Estorno de Cessão                  "},
                new MotivoAjusteCartao{Codigo = "20", Operadora = "007", Descricao = "Débito de Antecipação              "},
                new MotivoAjusteCartao{Codigo = "21", Operadora = "007", Descricao = "Estorno de Antecipação             "},
                new MotivoAjusteCartao{Codigo = "22", Operadora = "007", Descricao = "Cashback Conv Moedas (DCC)         "},
                new MotivoAjusteCartao{Codigo = "23", Operadora = "007", Descricao = "Crédito de Compensação             "},
                new MotivoAjusteCartao{Codigo = "24", Operadora = "007", Descricao = "Débito de Compensação              "},
                new MotivoAjusteCartao{Codigo = "25", Operadora = "007", Descricao = "Estorno                            "},
            };
            return tipoDeAjustesV103;
        }
    }
}
