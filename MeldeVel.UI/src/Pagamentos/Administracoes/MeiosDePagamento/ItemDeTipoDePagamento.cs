using System;
using System.Drawing;

namespace MeldeVel.UI.Pagamentos.Administracoes.MeiosDePagamento
{
    /// <summary>
    /// One payment method offered in the administration's menu: the text and image shown, the
    /// payment method type resolved from the container and the panel that edits it.
    /// </summary>
    public class ItemDeTipoDePagamento
    {
        public ItemDeTipoDePagamento(string descricao, Bitmap imagem, Type tipoDeMeioDePagamento, Type tipoDeControle)
        {
            Descricao = descricao;
            Imagem = imagem;
            TipoDeMeioDePagamento = tipoDeMeioDePagamento;
            TipoDeControle = tipoDeControle;
        }

        public string Descricao { get; }
        public Bitmap Imagem { get; }
        public Type TipoDeMeioDePagamento { get; }
        public Type TipoDeControle { get; }
    }
}
