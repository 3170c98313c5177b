/*
 * Describes how a selection list of bank statement configurations is shown: the screen title, the
 * columns taken from ExtratoConfiguracao, and the field searched by default. All values are fixed
 * in the constructor and exposed through get-only properties.
 */
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.UI.Comum.ListaDeSelecao;
using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;
using System.Collections.Generic;

namespace MeldeVel.UI.ConciliacaoBancaria.Processamentos
{
    public class ListaDeSelecaoParametroExtratoConfiguracao : IListaDeSelecaoParametro
    {
        /// <summary>
        /// The default search field is Id unless the caller passes another field name.
        /// </summary>
        public ListaDeSelecaoParametroExtratoConfiguracao(string campoPadraoPesquisa = "Id")
        {
            var colunas = new List<CampoColuna>();

            // Columns appear in the order they are added, starting with the identifier titled
            // Codigo.
            colunas.Add(new CampoColuna().Para<ExtratoConfiguracao, object>(c => c.Id, titulo: "Codigo", tipo: TipoDaColuna.ft_Integer, largura: 10));
            colunas.Add(new CampoColuna().Para<ExtratoConfiguracao, object>(c => c.BancoCodigo, titulo: "Banco Código", tipo: TipoDaColuna.ft_Integer, largura: 10));
            colunas.Add(new CampoColuna().Para<ExtratoConfiguracao, object>(c => c.BancoNome, titulo: "Nome", tipo: TipoDaColuna.ft_AlphaNumeric, largura: 100));
            // Layout and the two boolean columns pass no width, so Para's default width applies to
            // them.
            colunas.Add(new CampoColuna().Para<ExtratoConfiguracao, object>(c => c.Layout, titulo: "Layout", tipo: TipoDaColuna.ft_AlphaNumeric));
            colunas.Add(new CampoColuna().Para<ExtratoConfiguracao, object>(c => c.DefinirComoPadrao, titulo: "Definido como Padrão", tipo: TipoDaColuna.ft_Boolean));
            colunas.Add(new CampoColuna().Para<ExtratoConfiguracao, object>(c => c.ProcessarPeloServico, titulo: "Processado pelo Serviço", tipo: TipoDaColuna.ft_Boolean));

            Colunas = colunas;
            CampoPadraoPesquisa = campoPadraoPesquisa;
        }

        public string NomeDaTela => "Configuração de Bancos para Extrato Bancário";

        public string CampoPadraoPesquisa { get; }

        public List<CampoColuna> Colunas { get; }
    }
}
