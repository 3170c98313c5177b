using System;
using System.Globalization;
using System.Text;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria
{
    /// <summary>
    /// Classe para gerar QR Code de pagamento Pix seguindo o padrão Banco Central (EMV)
    /// </summary>
    public class BolePix
    {
        /// <summary>
        /// The flag and the amount decide whether fields 01 and 54 appear in the payload.
        /// </summary>
        private readonly string _urlOuChave;
        private readonly string _nomeBeneficiario;
        private readonly string _cidadeBeneficiario;
        private readonly decimal _valorTransicao;
        private readonly bool _incluirPontoIniciacao;

        public BolePix(string urlOuChave, string nomeBeneficiario = null, string cidadeBeneficiario = null, decimal valorTransicao = 0, bool pontoIniciacao = false)
        {
            _urlOuChave = urlOuChave;
            _nomeBeneficiario = nomeBeneficiario;
            _cidadeBeneficiario = cidadeBeneficiario;
            _valorTransicao = valorTransicao;
            _incluirPontoIniciacao = pontoIniciacao;
        }

        /// <summary>
        /// Gera o código "copia e cola" (EMV) do QR Code Pix
        /// </summary>
        public string RetornoQrCode()
        {
            // valor formatado
            string valorTransacao = _valorTransicao.ToString("F2", CultureInfo.InvariantCulture);
            // Two-digit length of the formatted amount, with a dot as the separator. For example,
            // 150 becomes "150.00" and its length is "06".
            string valorTransacaoTamanho = valorTransacao.Length.ToString("00");

            // conteúdo da chave (ou URL de pagamento)
            string urlExt = _urlOuChave.Trim();
            // For a 36-character key this is 14 + 36 + 8 = 58. The "00" format takes two digits
            // only, so field 26 stays valid only while this sum is at most 99, which means a key
            // of at most 77 characters.
            int tamanhoUrl = "br.gov.bcb.pix".Length + urlExt.Length + 8; // 8 = id e tamanho dos subcampos 00 e 25

            // Four header characters for subfield 05 plus the three characters of "***" give 7, so
            // field 62 is written as "62070503***".
            int somatorioTamanhoTimeout = "***".Length + 4;

            // nome e cidade (limitados a 25 / 15 caracteres)
            string pstBenefinc = string.IsNullOrEmpty(_nomeBeneficiario) ? "PIX" : _nomeBeneficiario.Trim().MaxLength(25);
            // A value of only spaces passes the empty check and trims to empty, which writes
            // "5900" or "6000".
            string pstCidade = string.IsNullOrEmpty(_cidadeBeneficiario) ? "Cidade" : _cidadeBeneficiario.Trim().MaxLength(15);

            // When the amount is zero, field 54 is left out of the payload entirely.
            bool validaValorTransacao = _valorTransicao != 0;

            // Construção dos campos do payload
            string mvpIdVersao = "000201"; // '0002' tamanho 01 valor '01'
            // Field 01, length 02, value "12".
            string mvpPontoInicia = _incluirPontoIniciacao ? "010212" : string.Empty;
            string mvpIdPixTamanhoUrl = string.Format("{0}{1:00}{2}{3:00}{4}", "26", tamanhoUrl, "00", "br.gov.bcb.pix".Length, "br.gov.bcb.pix") + string.Format("{0}{1:00}{2}", "25", urlExt.Length, urlExt);
            // Each fixed field follows the same pattern: two-digit id, two-digit length, then the
            // value.
            const string mvpTcodMerchantType = "52040000";
            const string mvpTpisImportIndicato = "5303986";
            string mvpTvrValorTransacao = validaValorTransacao ? "54" + valorTransacaoTamanho + valorTransacao : string.Empty;
            const string mvpTPaisCountryCode = "5802BR";
            string mvpNomeRecebimento = string.Format("{0}{1:00}{2}", "59", pstBenefinc.Length, pstBenefinc);
            string mvpTipoCnCidadeRecebimento = string.Format("{0}{1:00}{2}", "60", pstCidade.Length, pstCidade);
            string mvpOutrosPagamentos = string.Format("{0}{1:00}{2}{3:00}{4}", "62", somatorioTamanhoTimeout, "05", "***".Length, "***");
            // The CRC field id and length are appended before the checksum is calculated, so the
            // CRC also covers "6304".
            const string mpvTCrcCrc = "6304"; // → CRC 
            string brCode = mvpIdVersao + mvpPontoInicia + mvpIdPixTamanhoUrl + mvpTcodMerchantType + mvpTpisImportIndicato + mvpTvrValorTransacao + mvpTPaisCountryCode + mvpNomeRecebimento + mvpTipoCnCidadeRecebimento + mvpOutrosPagamentos + mpvTCrcCrc;

            // Converte para bytes para calcular CRC16 (CCITT, valor inicial 0xFFFF)
            byte[] brCodeBytes = Encoding.UTF8.GetBytes(brCode);
            // The lengths of fields 59 and 60 count characters, but the CRC runs over UTF-8 bytes.
            string mpvTCrcData = CalcCRC16(brCodeBytes);

            return brCode + mpvTCrcData;
        }

        /// <summary>
        /// Calcula CRC16 CCITT (polinômio 0x1021, valor inicial 0xFFFF) utilizado no código Pix
        /// </summary>
        private static string CalcCRC16(byte[] data)
        {
            // There is no final XOR. The result is always four uppercase hex digits, so 0x0A3F
            // becomes "0A3F".
            ushort crc = 0xFFFF;

            for (int i = 0; i < data.Length; i++)
            {
                // Each byte is folded into the high byte. The ushort casts drop bits shifted past
                // bit 15.
                crc = (ushort)(crc ^ (data[i] << 8));
                for (int j = 0; j < 8; j++)
                {
                    if ((crc & 0x8000) > 0)
                        crc = (ushort)((crc << 1) ^ 0x1021);
                    else
                        crc <<= 1;
                }
            }

            // Converte para string hex com 4 caracteres maiúsculos
            return crc.ToString("X4");
        }
    }
}
