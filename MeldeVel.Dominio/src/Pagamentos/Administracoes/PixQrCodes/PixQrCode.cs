using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.PixQrCodes
{
    /// <summary>
    /// Reads a Pix "copia e cola" code (the BR Code of the Central Bank: EMV fields of two-digit id,
    /// two-digit length and value, closed by a CRC16 in field 63). PreencherPix fills the receiver's
    /// key or the link of a dynamic code (field 26), the amount (54) and the txid (62/05).
    /// The code itself carries no bank and no due date: those stay empty.
    /// </summary>
    public class PixQrCode
    {
        private const string IdentificadorDoPix = "br.gov.bcb.pix";

        public PixQrCode(string qrCode)
        {
            QrCode = qrCode?.Trim();
        }

        public string QrCode { get; }
        public bool EhValido { get; private set; }
        public string RecebedorChavePix { get; private set; }
        public string LinkUrlPix { get; private set; }
        public string TxId { get; private set; }
        public decimal Valor { get; private set; }
        public bool PixTemValor => Valor > 0;
        public string CodigoDoBanco { get; private set; }
        public DateTime DataDeVencimento { get; private set; }
        public bool TemVencimento => DataDeVencimento != DateTime.MinValue;

        /// <summary>
        /// A dynamic code (with a link) that also states an amount.
        /// </summary>
        public bool EhDinamicoComValor => !string.IsNullOrEmpty(LinkUrlPix) && PixTemValor;

        public void PreencherPix()
        {
            EhValido = false;
            RecebedorChavePix = null;
            LinkUrlPix = null;
            TxId = null;
            Valor = 0;

            var campos = LerCampos(QrCode);
            if (campos == null) return;

            if (campos.TryGetValue("26", out var contaDoRecebedor))
            {
                var subcampos = LerCampos(contaDoRecebedor) ?? new Dictionary<string, string>();
                subcampos.TryGetValue("01", out var chave);
                subcampos.TryGetValue("25", out var link);
                RecebedorChavePix = chave;
                LinkUrlPix = link;
                EhValido = subcampos.TryGetValue("00", out var gui)
                           && string.Equals(gui, IdentificadorDoPix, StringComparison.OrdinalIgnoreCase);
            }

            if (campos.TryGetValue("54", out var valor)
                && decimal.TryParse(valor, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out var valorLido))
                Valor = valorLido;

            if (campos.TryGetValue("62", out var dadosAdicionais)
                && (LerCampos(dadosAdicionais) ?? new Dictionary<string, string>()).TryGetValue("05", out var txId))
                TxId = txId;

            EhValido = EhValido
                       && campos.TryGetValue("00", out var formato) && formato == "01"
                       && campos.TryGetValue("63", out var crc)
                       && string.Equals(crc, Crc16(QrCode.Substring(0, QrCode.Length - 4)), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Splits id-length-value fields; null when the text does not split exactly.
        /// </summary>
        private static Dictionary<string, string> LerCampos(string texto)
        {
            if (string.IsNullOrEmpty(texto)) return null;

            var campos = new Dictionary<string, string>();
            var posicao = 0;
            while (posicao < texto.Length)
            {
                if (posicao + 4 > texto.Length || !int.TryParse(texto.Substring(posicao + 2, 2), out var tamanho))
                    return null;
                if (posicao + 4 + tamanho > texto.Length) return null;

                campos[texto.Substring(posicao, 2)] = texto.Substring(posicao + 4, tamanho);
                posicao += 4 + tamanho;
            }
            return campos;
        }

        /// <summary>
        /// CRC16-CCITT (polynomial 0x1021, start 0xFFFF) of the code up to and including "6304".
        /// </summary>
        private static string Crc16(string texto)
        {
            ushort crc = 0xFFFF;
            foreach (var b in Encoding.UTF8.GetBytes(texto))
            {
                crc ^= (ushort)(b << 8);
                for (var i = 0; i < 8; i++)
                    crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
            }
            return crc.ToString("X4");
        }
    }
}
