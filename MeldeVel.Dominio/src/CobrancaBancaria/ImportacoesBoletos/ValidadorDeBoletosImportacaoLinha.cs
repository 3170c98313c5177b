using FluentValidation;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Linq;

namespace MeldeVel.Dominio.CobrancaBancaria.ImportacoesBoletos
{
    /// <summary>
    /// Validates one imported slip row. Each rule reports its own message, so a row can collect
    /// several errors at once.
    /// </summary>
    public class ValidadorDeBoletosImportacaoLinha : AbstractValidator<BoletosImportacaoLinha>
    {
        private ITodosOsEnumeradores _todosOsEnumeradores;

        /// <summary>
        /// The enumerator source is stored before the rules are declared because the Must checks
        /// read it when validation runs.
        /// </summary>
        public ValidadorDeBoletosImportacaoLinha(ITodosOsEnumeradores enumeradores)
        {
            _todosOsEnumeradores = enumeradores;

            RuleFor(c => c.NossoNumero)
                .NotEmpty()
                .WithMessage("Nosso Número Obrigatorio!");

            RuleFor(c => c.DocOrigem)
                .NotEmpty()
                .WithMessage("Documento de Origem Obrigatorio!");

            // The rule takes the whole row because the status check needs the injected
            // enumerators, not just one property.
            RuleFor(c => c)
                .Must(ValidaStatusBoleto)
                .WithMessage("Status do Boleto Invalidado!");

            RuleFor(c => c.ContratoBancario)
                .NotEmpty()
                .WithMessage("Contrato Bancário Obrigatorio!");

            RuleFor(c => c.CodigoMeioPagamento)
                .NotEmpty()
                .WithMessage("Código Meio de Pagamento Obrigatorio!");

            // The helper result, not the date itself, is checked by Must. ValidarData returns a
            // boxed bool.
            RuleFor(c => ValidarData(c.DataGeracaoBoleto))
                .Must(invalido => !(bool)invalido)
                .WithMessage("Data de Geração do Boleto Invalida!");

            RuleFor(c => ValidarData(c.DataDocumentoOrigem))
                .Must(invalido => !(bool)invalido)
                .WithMessage("Data do Documento de Origem Invalido!");

            // The parcel rule depends on TipoDocumento, so it receives the whole row.
            RuleFor(c => c)
                .Must(ValidarCodigoParcela)
                .WithMessage("Código Parcela Invalido!");

            // The helper turns the decimal into a boxed bool before Must sees it.
            RuleFor(c => ValidarValor(c.ValorParcela))
                .Must(invalido => !(bool)invalido)
                .WithMessage("Valor Parcela manor ou igual a Zero!");

            // ValidarString treats a null SerialNF as invalid, so it produces a message
            // instead of throwing.
            RuleFor(c => ValidarString(c.SerialNF))
                .Must(invalido => !(bool)invalido)
                .WithMessage("Serial da Nota Invalido!");

            RuleFor(c => c.NumControle)
                .NotEmpty()
                .WithMessage("Número de Controle Invalido!");

            RuleFor(c => c)
                .Must(ValidarTipoDeDocumento)
                .WithMessage("Tipo do Documento Invalido!");

            RuleFor(c => c.ModalidadeCobranca)
                .NotEmpty()
                .WithMessage("Modalidade de Cobrança Invalido!");

            RuleFor(c => ValidarString(c.MoedaBoleto))
                .Must(invalido => !(bool)invalido)
                .WithMessage("Moeda do Boleto Invalido!");

            RuleFor(c => c.BoletoGeradoPor)
                .NotEmpty()
                .WithMessage("Coluna Boleto Gerado Por Invalido!");

            RuleFor(c => c.BoletoGeradoPor)
                .NotEmpty()
                .WithMessage("Coluna Boleto Gerado Por Invalido!");

            RuleFor(c => c.TipoCobranca)
               .NotEmpty()
               .WithMessage("Tipo de cobrança Invalido!");
        }

        /// <summary>
        /// True only when Status equals the integer ID of some StatusDeBoletoEnum entry. The list
        /// is rebuilt on every call.
        /// </summary>
        private bool ValidaStatusBoleto(BoletosImportacaoLinha boletosImportacaoLinha)
        {
            return _todosOsEnumeradores
                .ObterTodos<StatusDeBoletoEnum>()
                .Select(c => c.ID.To<int>())
                .Contains(boletosImportacaoLinha.Status);
        }

        /// <summary>
        /// Allowed parcel codes depend on the document type. For type 30, codes 0 and 5 pass and -1
        /// fails. For type 13, -1 and 3 pass and 0 fails. For type 203, only 1 passes. Any other
        /// type fails here, even when the type check accepts it.
        /// </summary>
        private bool ValidarCodigoParcela(BoletosImportacaoLinha boletosImportacaoLinha)
        {
            switch (boletosImportacaoLinha.TipoDocumento)
            {
                //Tipo Documento Boleto 30 - parcela deve ser maior ou igual a zero
                case 30:
                    return boletosImportacaoLinha.CodigoParcela >= 0;
                //Tipo Documento NF 13 -parcela deve ser -1 ou maior que zero
                case 13:
                    return boletosImportacaoLinha.CodigoParcela == -1 || boletosImportacaoLinha.CodigoParcela > 0;
                //Tipo Documento 203 - a parcela deve ser igual a 1
                case 203:
                    return boletosImportacaoLinha.CodigoParcela == 1;
                default:
                    return false;
            }
        }

        /// <summary>
        /// True only when TipoDocumento matches an integer ID of TipoDeDocumentoDeBoletoEnum.
        /// </summary>
        private bool ValidarTipoDeDocumento(BoletosImportacaoLinha boletosImportacaoLinha)
        {
            return _todosOsEnumeradores
                .ObterTodos<TipoDeDocumentoDeBoletoEnum>()
                .Select(c => c.ID.To<int>())
                .Contains(boletosImportacaoLinha.TipoDocumento);
        }

        /// <summary>
        /// True when the text is missing or is the literal word NULL in any case, for example "null" or "Null".
        /// The comparison uses the current culture's ToUpper.
        /// </summary>
        private object ValidarString(string valorString)
        {
            return valorString == null || valorString.ToUpper().Equals("NULL");
        }

        /// <summary>
        /// True for zero or negative values. For example, 0 and -0.01 give true, and 0.01 gives
        /// false.
        /// </summary>
        private object ValidarValor(decimal valorParcela)
        {
            return valorParcela <= 0;
        }

        /// <summary>
        /// True when the date is missing or holds DateTime.MinValue. An unparsed cell can show up
        /// as either one.
        /// </summary>
        private object ValidarData(DateTime? data)
        {
            return data == null || data == DateTime.MinValue;
        }
    }
}
