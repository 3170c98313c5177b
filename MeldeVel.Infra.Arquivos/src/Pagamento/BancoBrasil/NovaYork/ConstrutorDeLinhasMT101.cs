/*
 * Collects MT101 lines in call order through chained methods, each of which appends to one shared
 * list and returns the same builder. AbraLote and FecheLote add the braces around a batch, tags
 * become ":tag:value" lines passed through MaxLength, and Construa hands back the list.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoBrasil.NovaYork
{
    public class ConstrutorDeLinhasMT101
    {
        private readonly List<string> _linhas = new List<string>();

        public ConstrutorDeLinhasMT101 AbraLote()
        {
            _linhas.Add("{");
            return this;
        }

        public ConstrutorDeLinhasMT101 FecheLote()
        {
            _linhas.Add("}");
            return this;
        }

        public ConstrutorDeLinhasMT101 AdicioneLinhaFixa(string valor)
        {
            _linhas.Add(valor);
            return this;
        }

        public ConstrutorDeLinhasMT101 AdicioneTag(string tag, string valor, int tamanhoMaximo)
        {
            // A blank optional value writes no line at all, so the tag is left out rather than
            // written empty.
            if (string.IsNullOrWhiteSpace(valor))
                return this;
            _linhas.Add(":" + tag + ":" + valor.MaxLength(tamanhoMaximo));
            return this;
        }

        public ConstrutorDeLinhasMT101 AdicioneTagObrigatoria(string tag, string valor, int tamanhoMaximo, string nomeDoCampo)
        {
            if (string.IsNullOrWhiteSpace(valor))
                throw new System.Exception("Campo obrigatório ausente para gerar a TAG :" + tag + ": (" + nomeDoCampo + ")");
            return AdicioneTag(tag, valor, tamanhoMaximo);
        }

        public ConstrutorDeLinhasMT101 AdicioneLinhaDeContinuacao(string valor, int tamanhoMaximo)
        {
            if (!string.IsNullOrWhiteSpace(valor))
                _linhas.Add(valor.MaxLength(tamanhoMaximo));
            return this;
        }

        /// <summary>
        /// Returns the builder's own list, not a copy, so later calls still add to it.
        /// </summary>
        public List<string> Construa() => _linhas;
    }
}
