using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400SARF.Registros
{
    /// <summary>
    /// Detail "7": the guarantor's address, for slips the bank issues.
    /// </summary>
    [FixedLengthRecord]
    public class BancoBradescoCob400Detalhe7Sarf
    {
        /// <summary>
        /// 001-001 Identificação do registro (7 endereço do sacador avalista)
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string TipoDeRegistro = "7";

        /// <summary>
        /// 002-046 Endereço do sacador avalista
        /// </summary>
        [FieldFixedLength(45), FieldAlign(AlignMode.Left, ' ')]
        public string EnderecoSacadorAvalista;

        /// <summary>
        /// 047-054 CEP do sacador avalista
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string CepSacadorAvalista;

        /// <summary>
        /// 055-074 Cidade do sacador avalista
        /// </summary>
        [FieldFixedLength(20), FieldAlign(AlignMode.Left, ' ')]
        public string CidadeSacadorAvalista;

        /// <summary>
        /// 075-076 UF do sacador avalista
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')]
        public string UfSacadorAvalista;

        /// <summary>
        /// 077-366 Reserva
        /// </summary>
        [FieldFixedLength(290), FieldAlign(AlignMode.Left, ' ')]
        public string Reserva;

        /// <summary>
        /// 367-369 Carteira
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string Carteira;

        /// <summary>
        /// 370-374 Agência
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string Agencia;

        /// <summary>
        /// 375-381 Conta corrente
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')]
        public string ContaCorrente;

        /// <summary>
        /// 382-382 Dígito da conta corrente
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string ContaCorrenteDigito;

        /// <summary>
        /// 383-394 Nosso número com o dígito
        /// </summary>
        [FieldFixedLength(12), FieldAlign(AlignMode.Right, '0')]
        public string NossoNumero;

        /// <summary>
        /// 395-400 Número sequencial do registro no arquivo
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
