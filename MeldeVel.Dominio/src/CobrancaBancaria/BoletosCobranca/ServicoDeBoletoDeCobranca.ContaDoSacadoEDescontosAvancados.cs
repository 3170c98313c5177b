/*
 * Fills the payer's bank account on a collection document, decides who issues the slip, and builds
 * up to three early-payment discount instructions for a slip from its bank contract. The discount
 * path runs from DescontoAntecipadoAtivo to one VerificaDescontoAvancadoN per configured slot,
 * which picks the discount source and passes a value to DescontoN. DescontoN turns that value into
 * a Mensagem for the remittance and adds named MeusCampos entries to the document. When
 * configuration asks for it, generation stores the computed amount on the slip, and later
 * non-generation runs of a fixed-percentage slot reuse that stored amount instead of the contract
 * percentage.
 */
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Linq;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    public partial class ServicoDeBoletoDeCobranca : IServicoDeBoletoDeCobranca
    {
        /// <summary>
        /// Resolves the payer account for automatic debit. The bank identification comes from the
        /// contract, and agency and account come either from the partner's default bank or, when
        /// that default differs from the collecting account's bank, from the partner's account at
        /// that bank. Throws when the identification is marked excluded, when no agency is found,
        /// or when there is neither an identification nor an account number.
        /// </summary>
        private void PreencherContaCorrenteSacado(ContratoBancario contrato, BoletoDeCobranca boletoDeCobranca, DocumentoCobranca documentoDeCobranca, IContaCorrenteCobranca contaCorrente, Parceiro parceiroDeNegocio)
        {
            // With BuscarIdentificacaoClienteNoBancoNoDocumento set, the identification must match
            // both the partner and this slip's Codigo; otherwise the first one for the partner is
            // taken regardless of BoletoId.
            var identificacaoClienteNoBanco = (contrato.BuscarIdentificacaoClienteNoBancoNoDocumento
                ? contrato.IdentificacoesClienteNoBanco.FirstOrDefault(x => x.ParceiroCodigo == boletoDeCobranca.ParceiroCodigo && x.BoletoId == boletoDeCobranca.Codigo)
                : contrato.IdentificacoesClienteNoBanco.FirstOrDefault(x => x.ParceiroCodigo == boletoDeCobranca.ParceiroCodigo));

            // A missing identification is not an error here; it only makes the account number
            // mandatory in the check further down.
            if (identificacaoClienteNoBanco is not null)
            {
                if (identificacaoClienteNoBanco.Excluido)
                    throw new Exception($"Parceiro de negócio [{boletoDeCobranca.ParceiroCodigo} - {boletoDeCobranca.ParceiroNome}] está marcado como excluído na identificação bancária para debito automático");
                    
                documentoDeCobranca.ContaCorrenteSacado.IdentificacaoClienteBanco = identificacaoClienteNoBanco.ClienteNoBanco;
                documentoDeCobranca.ContaCorrenteSacado.IdentificacaoClienteEmpresa = identificacaoClienteNoBanco.ClienteNaEmpresa;
            }
            
            // Keeps the text before the first hyphen, so a collecting bank written as "001-9"
            // becomes "001"; without a hyphen the whole string is kept.
            var numeroDoBanco = contaCorrente.Banco.Split('-')[0];
            // A partner with no default bank compares as "000" (0M formatted with "000"), which
            // matches only a collecting bank numbered "000".
            var bancoPadrao = parceiroDeNegocio.BancoPadrao ?? 0M.ToString("000");
            // The comparison uses the default bank exactly as stored, before the trimming applied
            // a few lines below.
            var agenciaValidaParaBanco = bancoPadrao == numeroDoBanco;
            
            var agenciaComDigito = parceiroDeNegocio.AgenciaPadrao?.Trim();
            var contaComDigito = parceiroDeNegocio.ContaCorrentePadrao?.Trim();
            // From here bancoPadrao holds the trimmed default bank, or null when the partner has
            // none; that is the code written to the document when the defaults are used.
            bancoPadrao = parceiroDeNegocio.BancoPadrao?.Trim();
            // This record only supplies check digits when the agency or account text has no
            // "-digit" part.
            var contaBancaria = parceiroDeNegocio.ContasBancarias.FirstOrDefault(c => c.ContaPadrao && c.CodigoDoBanco == bancoPadrao);
            // When the default bank is not the collecting bank, every value below is replaced from
            // the partner's account at the collecting bank; if there is no such account they all
            // become null and the agency check throws.
            if (!agenciaValidaParaBanco)
            {
                var contaBancariaParceiro = parceiroDeNegocio.ContasBancarias.FirstOrDefault(cb => cb.CodigoDoParceiro == boletoDeCobranca.ParceiroCodigo && cb.CodigoDoBanco == numeroDoBanco);
                contaBancaria = contaBancariaParceiro;
                agenciaComDigito = contaBancariaParceiro?.NumeroDaAgencia?.Trim();
                contaComDigito = contaBancariaParceiro?.NumeroDaConta?.Trim();
                bancoPadrao = contaBancariaParceiro?.CodigoDoBanco?.Trim();
            }

            // An empty agency gets here either because the partner's default fields are blank or
            // because no account at the collecting bank was found.
            if (string.IsNullOrEmpty(agenciaComDigito))
                throw new Exception($"Parceiro de negócio [{boletoDeCobranca.ParceiroCodigo} - {boletoDeCobranca.ParceiroNome}] sem agencia cadastrada no banco [{numeroDoBanco}] para debito");
            
            // The agency is non-empty at this point, so this throws only when there is no bank
            // identification and the account number is blank; with an identification, a missing
            // account is accepted and written as empty.
            if (identificacaoClienteNoBanco is null && (string.IsNullOrEmpty(agenciaComDigito) || string.IsNullOrEmpty(contaComDigito)))
                throw new Exception($"Parceiro de negócio [{boletoDeCobranca.ParceiroCodigo} - {boletoDeCobranca.ParceiroNome}] sem identificação bancaria ou conta cadastrada para debito automático");
            
            // This is the default bank when it matched the collecting bank, otherwise the bank
            // code of the partner account found at the collecting bank.
            documentoDeCobranca.ContaCorrenteSacado.CodigoDoBanco = bancoPadrao;
            
            // Splitting on '-' separates number from digit: "1234-5" gives agency "1234" and digit
            // "5", while "1234" has no digit part, so the digit comes from the chosen account
            // record or stays empty. Split always returns at least one element, so index 0 exists.
            var agenciaSplit = agenciaComDigito.Split('-');
            documentoDeCobranca.ContaCorrenteSacado.NumeroDaAgencia = agenciaSplit.Length > 0 ? agenciaSplit[0] : string.Empty;
            documentoDeCobranca.ContaCorrenteSacado.DigitoVerificadorDaAgencia = agenciaSplit.Length > 1 ? agenciaSplit[1] : contaBancaria?.DigitoVerificadoDaAgencia ?? string.Empty;
            
            // The account can be null here, which is allowed when an identification exists; the
            // null-conditional comparisons then evaluate false, so the number becomes empty and
            // the digit falls back to the account record.
            var contaSplit = contaComDigito?.Split('-');
            documentoDeCobranca.ContaCorrenteSacado.NumeroDaConta = contaSplit?.Length > 0 ? contaSplit[0] : string.Empty;
            // ?? binds tighter than ?:, so the fallback is the record's account digit, or empty
            // when there is no record or no digit.
            documentoDeCobranca.ContaCorrenteSacado.DigitoVerificadorDaConta = contaSplit?.Length > 1 ? contaSplit[1] : contaBancaria?.DigitoVerificadoDaConta ?? string.Empty;
        }

        /// <summary>
        /// Returns whether the bank or the company issues the slip. The contract's BancoEmiteBoleto
        /// decides unless partners may override it and the partner's user field holds a nonzero
        /// value.
        /// </summary>
        private BoletoGeradoPorEnum ObtemQuemEmiteBoleto(ContratoBancario contrato, Parceiro parceiro, EmpresaLocal empresaLocal)
        {
            // Only an existing configuration that forbids the per-partner setting short-circuits
            // to the contract; with no configuration loaded, the partner field is still read.
            if (_configuracaoGeral != null && _configuracaoGeral.PermiteConfigurarParceiroComBoletoGeradoPor == false)
                return contrato.BancoEmiteBoleto ? BoletoGeradoPorEnum.Banco : BoletoGeradoPorEnum.Empresa;
            
            const string campoBoletoGeradoPor = "U_IB_BoletoGeradoPor";
            
            // Loads the partner again with just this user field from the company's database; the
            // Parceiro argument supplies only its code.
            var parceiroDeNegocio = _todosOsParceiros.ObterComCampoDeUsuario(parceiro.Codigo, new[]{campoBoletoGeradoPor}, empresaLocal.BancoDeDados);
            // A missing partner or a null field value becomes "0"; any non-numeric text makes
            // Convert.ToInt32 throw FormatException.
            int quemEmite = Convert.ToInt32(parceiroDeNegocio?.CamposDeUsuario[campoBoletoGeradoPor] ?? "0");
            
            // Zero means the partner has no choice set, so the contract decides: BancoEmiteBoleto
            // true gives Banco, false gives Empresa.
            if (quemEmite == 0)
                return contrato.BancoEmiteBoleto ? BoletoGeradoPorEnum.Banco : BoletoGeradoPorEnum.Empresa;
            
            // Any nonzero value is cast straight to BoletoGeradoPorEnum, so the numbers stored in
            // the field must match the enum's values.
            return (BoletoGeradoPorEnum) quemEmite;
        }
        
        /// <summary>
        /// Adds early-payment discounts only when the contract enables advanced discounts. Slots
        /// run in the order 1, 2, 3, so their messages and custom fields are appended to the
        /// document in that order, and a slot set to NaoDefinido is skipped.
        /// </summary>
        private void DescontoAntecipadoAtivo(ContratoBancario contrato, BoletoDeCobranca boletoDeCobranca, DocumentoCobranca documentoDeCobranca, EmpresaLocal empresaLocal)
        {
            if (!contrato.HabilitarDescontoAvancado)
                return;
            
            if (contrato.DescontoAvancado1Enum != TipoDeDescontoAvancadoEnum.NaoDefinido)
                VerificaDescontoAvancado1(contrato, boletoDeCobranca, documentoDeCobranca, empresaLocal);
            
            if (contrato.DescontoAvancado2Enum != TipoDeDescontoAvancadoEnum.NaoDefinido)
                VerificaDescontoAvancado2(contrato, boletoDeCobranca, documentoDeCobranca, empresaLocal);
            
            if (contrato.DescontoAvancado3Enum != TipoDeDescontoAvancadoEnum.NaoDefinido)
                VerificaDescontoAvancado3(contrato, boletoDeCobranca, documentoDeCobranca, empresaLocal);
        }

        /// <summary>
        /// Chooses where slot 3's discount comes from and whether it is a percentage or a ready
        /// amount, then hands it to Desconto3. Only the fixed percentage outside the reuse branch
        /// and the payment-condition percentage are applied to the document value; every other
        /// source is passed as an amount.
        /// </summary>
        private void VerificaDescontoAvancado3(ContratoBancario contrato, BoletoDeCobranca boletoDeCobranca, DocumentoCobranca documentoDeCobranca, EmpresaLocal empresaLocal)
        {
            switch (contrato.DescontoAvancado3Enum)
            {
                case TipoDeDescontoAvancadoEnum.PercentualFixo:
                    // Outside generation, with stored discounts enabled, the amount saved on the
                    // slip at generation is sent again, so a later change to the contract
                    // percentage leaves an issued slip unchanged: 2% of 1500 stored as 30 is sent
                    // again as 30.
                    if (!EhGeracao && _configuracaoGeral.GravarValorDoDescontoCondicionalNoBoleto)
                    {
                        Desconto3(boletoDeCobranca, documentoDeCobranca, boletoDeCobranca.Desconto3, contrato.DescontoAvancado3DiasVencimento, contrato, true);
                    }
                    else
                        Desconto3(boletoDeCobranca, documentoDeCobranca, contrato.DescontoAvancado3Percentual, contrato.DescontoAvancado3DiasVencimento, contrato);
                    break;
                    
                // Reads the discount from the installment user field named in the contract,
                // passing "Desconto3" and false; the CampoDeUsuarioParcela case below calls the
                // same lookup with true.
                case TipoDeDescontoAvancadoEnum.ValorDoCampoDeUsuarioDaParcela:
                    var descontoPorCampoDeUsuario = ObterDescontoPorCampoUsuarioParcela(boletoDeCobranca, contrato.DescontoAvancado3CampoDeUsuario, empresaLocal, "Desconto3", false);
                    Desconto3(boletoDeCobranca, documentoDeCobranca, descontoPorCampoDeUsuario, contrato.DescontoAvancado3DiasVencimento, contrato, true);
                    break;

                // The partner lookup result is passed with descontoEmValor true, so Desconto3 uses
                // it as an amount and does not apply it to the document value.
                case TipoDeDescontoAvancadoEnum.PercentualNoParceiro:
                    var descontoPorPercentual = ObterDescontoPorPercentualNoParceiro(boletoDeCobranca, empresaLocal, "Desconto3");
                    Desconto3(boletoDeCobranca, documentoDeCobranca, descontoPorPercentual, contrato.DescontoAvancado3DiasVencimento, contrato, true);
                    break;

                // Payment-condition percentage, applied to the document value; it is 0 when the
                // condition is not found, and then Desconto3 adds nothing.
                case TipoDeDescontoAvancadoEnum.PercentualCondicaoPagamento:
                    var descontoPorPercentualCondicaoPagamento = ObterDescontoPorPercentualNaCondicaoDePagamento(boletoDeCobranca, empresaLocal);
                    Desconto3(boletoDeCobranca, documentoDeCobranca, descontoPorPercentualCondicaoPagamento, contrato.DescontoAvancado3DiasVencimento, contrato);
                    break;

                // Header-level and outgoing-invoice sources share one lookup and differ only in
                // the type argument; both pass the field name "Desconto".
                case TipoDeDescontoAvancadoEnum.CampoDeUsuarioCabecalhoDocumento:
                    var descontoPorCampoDeUsuarioDocumento = ObterDescontoPorCampoUsuarioDocumento(boletoDeCobranca, contrato.DescontoAvancado3CampoDeUsuario, empresaLocal, "Desconto", TipoDeDescontoAvancadoEnum.CampoDeUsuarioCabecalhoDocumento);
                    Desconto3(boletoDeCobranca, documentoDeCobranca, descontoPorCampoDeUsuarioDocumento, contrato.DescontoAvancado3DiasVencimento, contrato, true);
                    break;

                case TipoDeDescontoAvancadoEnum.NotaFiscalSaidaEntrega:
                    var descontoPorUDFItemDocumento = ObterDescontoPorCampoUsuarioDocumento(boletoDeCobranca, contrato.DescontoAvancado3CampoDeUsuario, empresaLocal, "Desconto", TipoDeDescontoAvancadoEnum.NotaFiscalSaidaEntrega);
                    Desconto3(boletoDeCobranca, documentoDeCobranca, descontoPorUDFItemDocumento, contrato.DescontoAvancado3DiasVencimento, contrato, true);
                    break;

                case TipoDeDescontoAvancadoEnum.CampoDeUsuarioParcela:
                    var descontoPorUDFItemParcela = ObterDescontoPorCampoUsuarioParcela(boletoDeCobranca, contrato.DescontoAvancado3CampoDeUsuario, empresaLocal, "Desconto3", true);
                    Desconto3(boletoDeCobranca, documentoDeCobranca, descontoPorUDFItemParcela, contrato.DescontoAvancado3DiasVencimento, contrato, true);
                    break;

                // Does nothing; DescontoAntecipadoAtivo already skips NaoDefinido slots before
                // calling.
                case TipoDeDescontoAvancadoEnum.NaoDefinido:
                    break;

                // Any enum value not listed above stops processing of the whole slip with this
                // exception.
                default:
                    throw new Exception("[Desconto por antecipação/ Contrato bancário] Não foi possivel identificar o tipo do desconto.");
            }
        }

        /// <summary>
        /// Builds slot 3's discount message. descontoPorcento is a percentage unless
        /// descontoEmValor is true, in which case it is already the amount. Zero or negative input
        /// adds nothing and leaves the slip untouched.
        /// </summary>
        private void Desconto3(BoletoDeCobranca boletoDeCobranca, DocumentoCobranca documentoDeCobranca, decimal descontoPorcento, int diasVencimento, ContratoBancario contrato, bool descontoEmValor = false)
        {
            if (descontoPorcento <= 0M)
                return;

            // The discount ends diasVencimento days before the due date; 5 gives a limit five days
            // before it, and 0 gives the due date itself.
            var dataDesconto = boletoDeCobranca.DataVencimento.AddDays(-diasVencimento);
            // Slot 3 always uses the plain amount instruction code; a percentage becomes an amount
            // rounded to 6 decimals, so 2% of 1500 gives 30.000000.
            var mensagem = new Mensagem
            {
                Codigo = 3,
                Ordem = 3,
                CodigoInstrucao = TipoDescontoGenericoEnum.DescontoValor.To<int>().ToString(),
                DestinoEnum = DestinoMensagenEnum.Remessa,
                TipoEnum = TipoMensagemEnum.Desconto,
                Data = dataDesconto,
                DiasAplicar = diasVencimento,
                Valor = descontoEmValor ? descontoPorcento : Math.Round(((descontoPorcento * boletoDeCobranca.ValorDocumento) / 100M), 6),
            };

            // Runs after the message is filled, because the custom fields copy its instruction
            // code, value and date.
            AdicionarMeusCampoDesconto3(documentoDeCobranca, mensagem);
            // The description is built from the computed value together with the raw input and the
            // descontoEmValor flag.
            mensagem.Descricao = FormatarMensagenDeDesconto(dataDesconto, mensagem.Valor, descontoPorcento, boletoDeCobranca.ValorDocumento, descontoEmValor, contrato);
            documentoDeCobranca.Mensagens.Add(mensagem);

            // Saves the amount on the slip only during generation; this is the value the
            // PercentualFixo branch reads back on later runs.
            if (_configuracaoGeral.GravarValorDoDescontoCondicionalNoBoleto && EhGeracao)
            {
                boletoDeCobranca.Desconto3 = mensagem.Valor;
            }
        }

        /// <summary>
        /// Exposes slot 3 as three named custom fields: the instruction code, the value with two
        /// decimals in the current culture's format ("N2", so 30 gives "30.00" under a dot-decimal
        /// culture), and the limit date as two-digit day, two-digit month and four-digit year.
        /// </summary>
        private static void AdicionarMeusCampoDesconto3(DocumentoCobranca documentoDeCobranca, Mensagem mensagem)
        {
            var meuCampoDesconto3Codigo = new MeusCampos
            {
                Nome = "CodigoDesconto3",
                Valor = mensagem.CodigoInstrucao,
            };
            documentoDeCobranca.MeusCampos.Add(meuCampoDesconto3Codigo);

            var meuCampoDesconto3Valor = new MeusCampos
            {
                Nome = "ValorDesconto3",
                Valor = mensagem.Valor.ToString("N2"),
            };
            documentoDeCobranca.MeusCampos.Add(meuCampoDesconto3Valor);

            var meuCampoDataLimiteDesconto3 = new MeusCampos
            {
                Nome = "DataLimiteDesconto3",
                Valor = mensagem.Data.ToString("dd/MM/yyyy"),
            };
            documentoDeCobranca.MeusCampos.Add(meuCampoDataLimiteDesconto3);
        }

        /// <summary>
        /// Same source selection as slot 3, applied to slot 2: it reads Desconto2 from the slip and
        /// passes "Desconto2" to the installment lookups. The result goes to Desconto2, which may
        /// turn it into a daily value.
        /// </summary>
        private void VerificaDescontoAvancado2(ContratoBancario contrato, BoletoDeCobranca boletoDeCobranca, DocumentoCobranca documentoDeCobranca, EmpresaLocal empresaLocal)
        {
            switch (contrato.DescontoAvancado2Enum)
            {
                case TipoDeDescontoAvancadoEnum.PercentualFixo:
                    if (!EhGeracao && _configuracaoGeral.GravarValorDoDescontoCondicionalNoBoleto)
                    {
                        Desconto2(boletoDeCobranca, documentoDeCobranca, boletoDeCobranca.Desconto2, contrato.DescontoAvancado2DiasVencimento, contrato, true);
                    }
                    else
                        Desconto2(boletoDeCobranca, documentoDeCobranca, contrato.DescontoAvancado2Percentual, contrato.DescontoAvancado2DiasVencimento, contrato);
                    break;

                case TipoDeDescontoAvancadoEnum.ValorDoCampoDeUsuarioDaParcela:
                    var descontoPorCampoDeUsuario = ObterDescontoPorCampoUsuarioParcela(boletoDeCobranca, contrato.DescontoAvancado2CampoDeUsuario, empresaLocal, "Desconto2", false);
                    Desconto2(boletoDeCobranca, documentoDeCobranca, descontoPorCampoDeUsuario, contrato.DescontoAvancado2DiasVencimento, contrato, true);
                    break;
                
                case TipoDeDescontoAvancadoEnum.PercentualNoParceiro:
                    var descontoPorPercentual = ObterDescontoPorPercentualNoParceiro(boletoDeCobranca, empresaLocal, "Desconto2");
                    Desconto2(boletoDeCobranca, documentoDeCobranca, descontoPorPercentual, contrato.DescontoAvancado2DiasVencimento, contrato, true);
                    break;
                
                case TipoDeDescontoAvancadoEnum.PercentualCondicaoPagamento:
                    var descontoPorPercentualCondicaoPagamento = ObterDescontoPorPercentualNaCondicaoDePagamento(boletoDeCobranca, empresaLocal);
                    Desconto2(boletoDeCobranca, documentoDeCobranca, descontoPorPercentualCondicaoPagamento, contrato.DescontoAvancado2DiasVencimento, contrato);
                    break;
                
                case TipoDeDescontoAvancadoEnum.CampoDeUsuarioCabecalhoDocumento:
                    var descontoPorCampoDeUsuarioDocumento = ObterDescontoPorCampoUsuarioDocumento(boletoDeCobranca, contrato.DescontoAvancado2CampoDeUsuario, empresaLocal, "Desconto", TipoDeDescontoAvancadoEnum.CampoDeUsuarioCabecalhoDocumento);
                    Desconto2(boletoDeCobranca, documentoDeCobranca, descontoPorCampoDeUsuarioDocumento, contrato.DescontoAvancado2DiasVencimento, contrato, true);
                    break;
                
                case TipoDeDescontoAvancadoEnum.NotaFiscalSaidaEntrega:
                    var descontoPorUDFItemDocumento = ObterDescontoPorCampoUsuarioDocumento(boletoDeCobranca, contrato.DescontoAvancado2CampoDeUsuario, empresaLocal, "Desconto", TipoDeDescontoAvancadoEnum.NotaFiscalSaidaEntrega);
                    Desconto2(boletoDeCobranca, documentoDeCobranca, descontoPorUDFItemDocumento, contrato.DescontoAvancado2DiasVencimento, contrato, true);
                    break;
                
                case TipoDeDescontoAvancadoEnum.CampoDeUsuarioParcela:
                    var descontoPorUDFItemParcela = ObterDescontoPorCampoUsuarioParcela(boletoDeCobranca, contrato.DescontoAvancado2CampoDeUsuario, empresaLocal, "Desconto2", true);
                    Desconto2(boletoDeCobranca, documentoDeCobranca, descontoPorUDFItemParcela, contrato.DescontoAvancado2DiasVencimento, contrato, true);
                    break;

                case TipoDeDescontoAvancadoEnum.NaoDefinido:
                    break;

                default:
                    throw new Exception("[Desconto por antecipação/ Contrato bancário] Não foi possivel identificar o tipo do desconto.");
            }
        }

        /// <summary>
        /// Builds slot 2's message like Desconto3, except that when the contract sets
        /// DescontoPorDiaDeAntecipacao the instruction uses the per-calendar-day code and the
        /// message value is divided by 30.
        /// </summary>
        private void Desconto2(BoletoDeCobranca boletoDeCobranca, DocumentoCobranca documentoDeCobranca, decimal descontoPorcento, int diasVencimento, ContratoBancario contrato, bool descontoEmValor = false)
        {
            if (descontoPorcento <= 0M)
                return;

            var descontoPorDia = contrato.DescontoPorDiaDeAntecipacao;
            // Per-day contracts get the per-calendar-day instruction code; all others get the
            // plain amount code.
            var codigoDescontoPorDia = descontoPorDia ? TipoDescontoGenericoEnum.DescontoValorPorDiaCorrido.To<int>().ToString() : TipoDescontoGenericoEnum.DescontoValor.To<int>().ToString();
            // Total discount amount: the input itself when it is an amount, or the percentage of
            // the document value rounded to 6 decimals.
            var valorDesconto = descontoEmValor ? descontoPorcento : Math.Round(((descontoPorcento * boletoDeCobranca.ValorDocumento) / 100M), 6);
            var dataDesconto = boletoDeCobranca.DataVencimento.AddDays(-diasVencimento);
            
            // With a per-day discount, a total of 30.00 gives 1.00 per day, and 10.00 gives
            // 0.3333… because the division is not rounded; ValorDesconto2 then shows "0.33".
            var mensagem = new Mensagem
            {
                Codigo = 2,
                Ordem = 2,
                CodigoInstrucao = codigoDescontoPorDia,
                DestinoEnum = DestinoMensagenEnum.Remessa,
                TipoEnum = TipoMensagemEnum.Desconto,
                Data = dataDesconto,
                DiasAplicar = diasVencimento,
                Valor = descontoPorDia ? (valorDesconto / 30M) : valorDesconto
            };

            AdicionarMeusCampoDesconto2(documentoDeCobranca, mensagem);
            mensagem.Descricao = FormatarMensagenDeDesconto(dataDesconto, mensagem.Valor, descontoPorcento, boletoDeCobranca.ValorDocumento, descontoEmValor, contrato);
            documentoDeCobranca.Mensagens.Add(mensagem);

            // Stores the total valorDesconto, not the daily message value, so on later runs the
            // reused total is divided by 30 again.
            if (_configuracaoGeral.GravarValorDoDescontoCondicionalNoBoleto && EhGeracao)
            {
                boletoDeCobranca.Desconto2 = valorDesconto;
            }
        }

        /// <summary>
        /// Writes the same three custom fields as slot 3, named with the suffix 2; for per-day
        /// discounts ValorDesconto2 holds the daily value.
        /// </summary>
        private static void AdicionarMeusCampoDesconto2(DocumentoCobranca documentoDeCobranca, Mensagem mensagem)
        {
            var meuCampoDesconto2Codigo = new MeusCampos
            {
                Nome = "CodigoDesconto2",
                Valor = mensagem.CodigoInstrucao,
            };
            documentoDeCobranca.MeusCampos.Add(meuCampoDesconto2Codigo);

            var meuCampoDesconto2Valor = new MeusCampos
            {
                Nome = "ValorDesconto2",
                Valor = mensagem.Valor.ToString("N2"),
            };
            documentoDeCobranca.MeusCampos.Add(meuCampoDesconto2Valor);

            var meuCampoDataLimiteDesconto2 = new MeusCampos
            {
                Nome = "DataLimiteDesconto2",
                Valor = mensagem.Data.ToString("dd/MM/yyyy"),
            };
            documentoDeCobranca.MeusCampos.Add(meuCampoDataLimiteDesconto2);
        }

        /// <summary>
        /// Source selection for slot 1. Unlike slots 2 and 3, it reads the stored amount from the
        /// slip's Desconto property and passes "Desconto" to the installment lookups, then hands
        /// the value to Desconto1.
        /// </summary>
        private void VerificaDescontoAvancado1(ContratoBancario contrato, BoletoDeCobranca boletoDeCobranca, DocumentoCobranca documentoDeCobranca, EmpresaLocal empresaLocal)
        {
            switch (contrato.DescontoAvancado1Enum)
            {
                case TipoDeDescontoAvancadoEnum.PercentualFixo:
                    if (!EhGeracao && _configuracaoGeral.GravarValorDoDescontoCondicionalNoBoleto)
                    {
                        Desconto1(boletoDeCobranca, documentoDeCobranca, boletoDeCobranca.Desconto, contrato.DescontoAvancado1DiasVencimento, contrato, true);
                    }
                    else
                        Desconto1(boletoDeCobranca, documentoDeCobranca, contrato.DescontoAvancado1Percentual, contrato.DescontoAvancado1DiasVencimento, contrato);
                    break;

                case TipoDeDescontoAvancadoEnum.ValorDoCampoDeUsuarioDaParcela:
                    var descontoPorCampoDeUsuario = ObterDescontoPorCampoUsuarioParcela(boletoDeCobranca, contrato.DescontoAvancado1CampoDeUsuario, empresaLocal, "Desconto", false);
                    Desconto1(boletoDeCobranca, documentoDeCobranca, descontoPorCampoDeUsuario, contrato.DescontoAvancado1DiasVencimento, contrato,true);
                    break;
                
                case TipoDeDescontoAvancadoEnum.PercentualNoParceiro:
                    var descontoPorPercentual = ObterDescontoPorPercentualNoParceiro(boletoDeCobranca, empresaLocal, "Desconto");
                    Desconto1(boletoDeCobranca, documentoDeCobranca, descontoPorPercentual, contrato.DescontoAvancado1DiasVencimento, contrato,true);
                    break;
                
                case TipoDeDescontoAvancadoEnum.PercentualCondicaoPagamento:
                    var descontoPorPercentualCondicaoPagamento = ObterDescontoPorPercentualNaCondicaoDePagamento(boletoDeCobranca, empresaLocal);
                    Desconto1(boletoDeCobranca, documentoDeCobranca, descontoPorPercentualCondicaoPagamento, contrato.DescontoAvancado1DiasVencimento, contrato);
                    break;
                
                case TipoDeDescontoAvancadoEnum.CampoDeUsuarioCabecalhoDocumento:
                    var descontoPorCampoDeUsuarioDocumento = ObterDescontoPorCampoUsuarioDocumento(boletoDeCobranca, contrato.DescontoAvancado1CampoDeUsuario, empresaLocal, "Desconto", TipoDeDescontoAvancadoEnum.CampoDeUsuarioCabecalhoDocumento);
                    Desconto1(boletoDeCobranca, documentoDeCobranca, descontoPorCampoDeUsuarioDocumento, contrato.DescontoAvancado1DiasVencimento, contrato,true);
                    break;
                
                case TipoDeDescontoAvancadoEnum.NotaFiscalSaidaEntrega:
                    var descontoPorUDFItemDocumento = ObterDescontoPorCampoUsuarioDocumento(boletoDeCobranca, contrato.DescontoAvancado1CampoDeUsuario, empresaLocal, "Desconto", TipoDeDescontoAvancadoEnum.NotaFiscalSaidaEntrega);
                    Desconto1(boletoDeCobranca, documentoDeCobranca, descontoPorUDFItemDocumento, contrato.DescontoAvancado1DiasVencimento, contrato,true);
                    break;
                
                case TipoDeDescontoAvancadoEnum.CampoDeUsuarioParcela:
                    var descontoPorUDFItemParcela = ObterDescontoPorCampoUsuarioParcela(boletoDeCobranca, contrato.DescontoAvancado1CampoDeUsuario, empresaLocal, "Desconto", true);
                    Desconto1(boletoDeCobranca, documentoDeCobranca, descontoPorUDFItemParcela, contrato.DescontoAvancado1DiasVencimento, contrato,true);
                    break;

                case TipoDeDescontoAvancadoEnum.NaoDefinido:
                    break;

                default:
                    throw new Exception("[Desconto por antecipação/ Contrato bancário] Não foi possivel identificar o tipo do desconto.");
            }
        }

        /// <summary>
        /// Returns the discount percentage of the slip's payment condition, looked up by code in
        /// the company's database. A condition that is not found yields 0, which the DescontoN
        /// methods treat as no discount.
        /// </summary>
        private decimal ObterDescontoPorPercentualNaCondicaoDePagamento(BoletoDeCobranca boletoDeCobranca, EmpresaLocal empresaLocal)
        {
            var condicaoDePagamento = _todasAsSboCondicaoDePagamento.ObterPor(boletoDeCobranca.CondicaoDePagamentoCodigo, empresaLocal.BancoDeDados);
            if (condicaoDePagamento == null)
                return 0M;

            return condicaoDePagamento.PercentualDesconto;
        }
    }
}
