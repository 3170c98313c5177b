/*
 * Draws each image the first time its property is read and hands back the same Bitmap on every
 * later read. Each property passes its own name, its letters and a colour to Imagem. Imagem checks
 * the dictionary for that name and, on a miss, paints the image on a new 16x16 bitmap and stores
 * it. Every caller of one property shares a single instance.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MeldeVel.UI.Properties
{
    /// <summary>
    /// The screens' 16x16 images: each a coloured square with its letters, drawn once and kept.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Keyed by the property's own name through nameof, so two images with the same letters
        /// stay apart, as tortaRia16_N and Text both draw "T" in different colours.
        /// </summary>
        private static readonly Dictionary<string, Bitmap> Imagens = new Dictionary<string, Bitmap>();

        private static Bitmap Imagem(string nome, string letras, Color cor)
        {
            // A cached bitmap is returned as is, so the drawing below runs at most once per name.
            if (Imagens.TryGetValue(nome, out var imagem)) return imagem;
            imagem = new Bitmap(16, 16);
            using (var grafico = Graphics.FromImage(imagem))
            using (var fundo = new SolidBrush(cor))
            using (var fonte = new Font(FontFamily.GenericSansSerif, letras.Length > 1 ? 6f : 8f, FontStyle.Bold, GraphicsUnit.Point))
            {
                grafico.SmoothingMode = SmoothingMode.AntiAlias;
                // The square covers pixels 1 to 14, leaving a one-pixel border that stays as the
                // new bitmap starts, fully transparent.
                grafico.FillRectangle(fundo, 1, 1, 14, 14);
                var formato = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
                // The letters are centred on the whole 16x16 area; the square shares that centre,
                // so they also sit centred on it.
                grafico.DrawString(letras, fonte, Brushes.White, new RectangleF(0, 0, 16, 16), formato);
            }
            Imagens[nome] = imagem;
            return imagem;
        }

        internal static Bitmap tortaRia16_N => Imagem(nameof(tortaRia16_N), "T", Color.FromArgb(196, 82, 24));
        internal static Bitmap ChooseFromLstBtn => Imagem(nameof(ChooseFromLstBtn), "…", Color.Gray);
        internal static Bitmap Json => Imagem(nameof(Json), "{}", Color.SeaGreen);
        internal static Bitmap Text => Imagem(nameof(Text), "T", Color.SteelBlue);
        internal static Bitmap Xml => Imagem(nameof(Xml), "<>", Color.DarkOrange);
        internal static Bitmap OrdemPagamento_16x16 => Imagem(nameof(OrdemPagamento_16x16), "OP", Color.DarkBlue);
        internal static Bitmap PrintPreviewHS => Imagem(nameof(PrintPreviewHS), "P", Color.DimGray);
        internal static Bitmap calculator_icon16 => Imagem(nameof(calculator_icon16), "=", Color.DarkSlateGray);
        internal static Bitmap pagar_com_boleto_16x16 => Imagem(nameof(pagar_com_boleto_16x16), "B", Color.DarkGreen);
        internal static Bitmap pagar_com_credito_em_conta_16x16 => Imagem(nameof(pagar_com_credito_em_conta_16x16), "C", Color.DarkCyan);
        internal static Bitmap qrCode16x16 => Imagem(nameof(qrCode16x16), "QR", Color.Black);
        internal static Bitmap vincular_meio_pagamento_botao16x16 => Imagem(nameof(vincular_meio_pagamento_botao16x16), "V", Color.Purple);
    }
}
