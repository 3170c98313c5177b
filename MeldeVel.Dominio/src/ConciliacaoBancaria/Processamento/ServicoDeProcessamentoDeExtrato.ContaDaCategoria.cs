/*
 * Picks the counter-account for one bank statement line while it is turned into a journal entry
 * line or a pre-entry line, and copies project and dimension values onto pre-entry lines. Both
 * counter-account methods normalise the origin account and agency, require a category account, and
 * resolve the origin bank. Then, by TransacaoIdentificadaEnum, they choose the category account,
 * the ledger account of a matching company bank account, the transitory account, or a partner
 * code. Whatever they choose is also written back to linha.ContaContabilContraPartida, so the
 * statement line records the counterpart used. The journal-entry variant also sets the line
 * currency, blanking it when it is the company's local currency; the pre-entry variant never
 * touches currency. Both read the service fields _todasAsContaContabilDoSap,
 * _todasAsContasBancariasDoParceiro and _extratoConfiguracao, and the journal-entry variant also
 * reads _detalhesDaEmpresa.
 */
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Dominio.ConciliacaoBancaria.Enums;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Dominio.Sbo.PreLancamentoContabil;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Processamento
{
    public partial class ServicoDeProcessamentoDeExtrato : IServicoDeProcessamentoDeExtrato
    {
        #region [ Métodos Auxiliares ]

        /// <summary>
        /// Copies the statement line's project and dimensions 1 to 5 onto the pre-entry line as
        /// Projeto and CentroDeCusto to CentroDeCusto5. Each value is copied only when it is
        /// neither null nor empty, so a blank statement field never clears a value the pre-entry
        /// line already holds. Each field is checked on its own, so any mix of filled and blank
        /// dimensions is allowed.
        /// </summary>
        private void PreencherProjetoEDimessoesPreLancamento(PreLancamentoContabilLinha preLancamentoContabilLinha, ExtratoProcessamentoLinha linhaExtrato)
        {
            if (!string.IsNullOrEmpty(linhaExtrato.Projeto))
                preLancamentoContabilLinha.Projeto = linhaExtrato.Projeto;

            if (!string.IsNullOrEmpty(linhaExtrato.Dimensao1))
                preLancamentoContabilLinha.CentroDeCusto = linhaExtrato.Dimensao1;

            if (!string.IsNullOrEmpty(linhaExtrato.Dimensao2))
                preLancamentoContabilLinha.CentroDeCusto2 = linhaExtrato.Dimensao2;

            if (!string.IsNullOrEmpty(linhaExtrato.Dimensao3))
                preLancamentoContabilLinha.CentroDeCusto3 = linhaExtrato.Dimensao3;

            if (!string.IsNullOrEmpty(linhaExtrato.Dimensao4))
                preLancamentoContabilLinha.CentroDeCusto4 = linhaExtrato.Dimensao4;

            if (!string.IsNullOrEmpty(linhaExtrato.Dimensao5))
                preLancamentoContabilLinha.CentroDeCusto5 = linhaExtrato.Dimensao5;
        }

        /// <summary>
        /// Sets either ContaContabil and Moeda, or ParceiroCodigo, on the journal entry line and
        /// mirrors the choice into linha.ContaContabilContraPartida. It throws when the category
        /// account is missing, when the origin bank code is not in bancos, or when a matched
        /// company bank account has no ledger account. Every path that finds no match falls back to
        /// the category account with that account's currency.
        /// </summary>
        private void PreencherContaDoLancamentoDaCategoria(
            LancamentoContabilLinha lancamentoContabilLinha,
            ExtratoProcessamentoLinha linha,
            string contaContabilDaCategoria,
            List<Banco> bancos,
            string contaTransitoriaCategoria,
            List<ContaBancariaDaEmpresa> contasBancariasDaEmpresa)
        {
            // Read once per call. It is used only to compare currencies against the company's
            // MoedaCorrente.
            DetalheDaEmpresa empresaCorrente = _detalhesDaEmpresa.Obter();

            // The origin account and agency are trimmed, passed through SomenteNumeros and
            // round-tripped through long, so leading zeros disappear, e.g. a digit string "000123"
            // becomes "123". A null or blank value becomes an empty string instead.
            string contaOrigem = string.IsNullOrEmpty(linha.ContaOrigem?.Trim()) ? string.Empty : linha.ContaOrigem.Trim().SomenteNumeros().To<long>().ToString();
            string agenciaOrigem = string.IsNullOrEmpty(linha.AgenciaOrigem?.Trim()) ? string.Empty : linha.AgenciaOrigem.Trim().SomenteNumeros().To<long>().ToString();

            // Checked before any field of the entry or statement line is written, so a missing
            // category account leaves both lines untouched. The message carries the line's
            // account, date, history and amount so the failing statement line can be found.
            if (string.IsNullOrEmpty(contaContabilDaCategoria))
            {
                throw new Exception($"Faltando conta contra-partida, Processo: Adição de Lançamento Contábil, Conta contábil[{linha.ContaContabil}],"
                    + $"Data[{linha.DataContabil}], Histórico[{linha.Historico}], Valor do Lançamento[{linha.ValorLancamento}]");
            }

            // The category's ledger account is needed here only for its currency on the fallback
            // paths.
            ContaContabilDoSap contaContabilCategoria = _todasAsContaContabilDoSap.ObterPor(contaContabilDaCategoria);

            // Blanks Moeda on the returned account object when it equals the company currency, or
            // when it contains CodigoMoedaCorrente anywhere as a substring. Lines posted to this
            // account then carry an empty currency instead of the local one.
            if ((contaContabilCategoria.Moeda.Contains(CodigoMoedaCorrente)) || (contaContabilCategoria.Moeda == empresaCorrente.MoedaCorrente))
                contaContabilCategoria.Moeda = string.Empty;

            // With no usable origin account, or a line marked as not identified, there is nothing
            // to match, so the category account is used directly.
            if (string.IsNullOrEmpty(contaOrigem.Trim()) || (linha.TransacaoIdentificadaEnum == ExtratoTransacaoIdentificadaEnum.Nao))
            {
                lancamentoContabilLinha.ContaContabil = contaContabilDaCategoria;
                lancamentoContabilLinha.Moeda = contaContabilCategoria.Moeda;
                linha.ContaContabilContraPartida = contaContabilDaCategoria;
            }
            else if (string.IsNullOrEmpty(linha.BancoOrigem))
            {
                lancamentoContabilLinha.ContaContabil = contaContabilDaCategoria;
                lancamentoContabilLinha.Moeda = contaContabilCategoria.Moeda;
                linha.ContaContabilContraPartida = contaContabilDaCategoria;
            }
            else
            {
                // The bank is found by Codigo alone, and the first entry wins. Its Pais and Codigo
                // then narrow the company and partner account searches below.
                Banco bancoDeOrigem = bancos.FirstOrDefault(b => b.Codigo == linha.BancoOrigem);

                // An unknown bank code is an error rather than a fallback, unlike an unmatched
                // account number.
                if (bancoDeOrigem == null)
                    throw new Exception($"Banco de origem [{linha.BancoOrigem}] não encontrado no cadastros de bancos do SAP");

                // Each case below writes the counter-account itself; break ends the switch and
                // nothing runs after it.
                switch (linha.TransacaoIdentificadaEnum)
                {
                    case ExtratoTransacaoIdentificadaEnum.ContaDaEmpresa:
                        {
                            // A company account matches when country and bank equal the origin
                            // bank's and the account digits match with leading zeros ignored. When
                            // UsarAgenciaParaIdentificacaoDaContaBancaria is true, the agency
                            // digits must also match; a null _extratoConfiguracao counts as false.
                            // Example: registered digits "0012345" and contaOrigem "12345" both
                            // reduce to "12345" and match.
                            ContaBancariaDaEmpresa contaBancariaDaEmpresa = _extratoConfiguracao?.UsarAgenciaParaIdentificacaoDaContaBancaria == true ?
                                contasBancariasDaEmpresa.FirstOrDefault(c => c.CodigoDoPais == bancoDeOrigem.Pais && c.CodigoDoBanco == bancoDeOrigem.Codigo && SemZerosAEsquerda(c.NumeroDaAgencia.SomenteNumeros()) == SemZerosAEsquerda(agenciaOrigem) && SemZerosAEsquerda(c.NumeroDaConta.SomenteNumeros()) == SemZerosAEsquerda(contaOrigem)) :
                                contasBancariasDaEmpresa.FirstOrDefault(c => c.CodigoDoPais == bancoDeOrigem.Pais && c.CodigoDoBanco == bancoDeOrigem.Codigo && SemZerosAEsquerda(c.NumeroDaConta.SomenteNumeros()) == SemZerosAEsquerda(contaOrigem));

                            // The origin account is not one of the company's, so the category
                            // account is used and break leaves the switch early.
                            if (contaBancariaDaEmpresa == null)
                            {
                                lancamentoContabilLinha.ContaContabil = contaContabilDaCategoria;
                                lancamentoContabilLinha.Moeda = contaContabilCategoria.Moeda;
                                linha.ContaContabilContraPartida = contaContabilDaCategoria;
                                break;
                            }

                            // A matched company account must be linked to a ledger account; an
                            // empty link is a configuration error and throws instead of falling
                            // back.
                            if (string.IsNullOrEmpty(contaBancariaDaEmpresa.ContaContabil))
                                throw new Exception($"Conta bancária [{contaBancariaDaEmpresa.NumeroDaConta}] da emmpresa sem conta contábil vinculada");

                            // The bank's ledger account supplies the branch CNPJ and the currency.
                            // The category account fetched next is used only for the currency when
                            // the transitory account is chosen.
                            ContaContabilDoSap contaContabilDoBancoDaEmpresa = _todasAsContaContabilDoSap.ObterPor(contaBancariaDaEmpresa.ContaContabil);
                            ContaContabilDoSap contaContabilDoLancamentoCategoria = _todasAsContaContabilDoSap.ObterPor(contaContabilDaCategoria);

                            // Same local-currency blanking as for the category account, applied to
                            // the bank's ledger account.
                            if (contaContabilDoBancoDaEmpresa.Moeda.Contains(CodigoMoedaCorrente) || (contaContabilDoBancoDaEmpresa.Moeda == empresaCorrente.MoedaCorrente))
                                contaContabilDoBancoDaEmpresa.Moeda = string.Empty;

                            // With no branch CNPJ on the bank's ledger account, the entry goes
                            // straight to that bank account with its currency.
                            if (string.IsNullOrEmpty(contaContabilDoBancoDaEmpresa?.CnpjFilial))
                            {
                                lancamentoContabilLinha.ContaContabil = contaBancariaDaEmpresa.ContaContabil;
                                lancamentoContabilLinha.Moeda = contaContabilDoBancoDaEmpresa?.Moeda;
                                linha.ContaContabilContraPartida = contaBancariaDaEmpresa.ContaContabil;
                            }
                            else
                            {
                                // Compares the CNPJ root, the first 8 characters after symbols are
                                // removed. For example, "12.345.678/0001-90" reduces to
                                // "12345678". Substring throws ArgumentOutOfRangeException if
                                // fewer than 8 characters remain on either side.
                                string cnpjBase = contaContabilDoBancoDaEmpresa.CnpjFilial.RemovaSimbolos().Substring(0, 8);
                                string cnpjBaseOrigem = linha.CnpjFilial.RemovaSimbolos().Substring(0, 8);
                                // Same CNPJ root means the same company, so the bank's ledger
                                // account is used. A different root routes the amount through
                                // contaTransitoriaCategoria instead.
                                lancamentoContabilLinha.ContaContabil = cnpjBase.Equals(cnpjBaseOrigem) ? contaBancariaDaEmpresa.ContaContabil : contaTransitoriaCategoria;
                                linha.ContaContabilContraPartida = cnpjBase.Equals(cnpjBaseOrigem) ? contaBancariaDaEmpresa.ContaContabil : contaTransitoriaCategoria;
                                // On a root match the bank account's currency is used; otherwise
                                // the currency comes from the category account, or is null when
                                // that lookup returned nothing.
                                lancamentoContabilLinha.Moeda = cnpjBase.Equals(cnpjBaseOrigem) ? contaContabilDoBancoDaEmpresa.Moeda : contaContabilDoLancamentoCategoria != null ? contaContabilDoLancamentoCategoria.Moeda : null; //Conta de transitoria muda a moeda da filial daquele CNPJ diferente.
                            }
                            break;
                        }
                    // Partner accounts are looked up by country, bank code and the normalised
                    // account number only; agency is not part of this key.
                    case ExtratoTransacaoIdentificadaEnum.ContaDoParceiro:
                        {
                            ContaBancariaDoParceiro contaBancariaDoParceiro = _todasAsContasBancariasDoParceiro.ObterPorChave(bancoDeOrigem.Pais, bancoDeOrigem.Codigo, contaOrigem);

                            // When a partner matches, only ParceiroCodigo is set, leaving
                            // ContaContabil and Moeda as they were. ContaContabilContraPartida
                            // then holds a partner code rather than a ledger account.
                            if (contaBancariaDoParceiro != null)
                            {
                                lancamentoContabilLinha.ParceiroCodigo = contaBancariaDoParceiro.CodigoDoParceiro;
                                linha.ContaContabilContraPartida = contaBancariaDoParceiro.CodigoDoParceiro;
                            }
                            else
                            {
                                lancamentoContabilLinha.ContaContabil = contaContabilDaCategoria;
                                lancamentoContabilLinha.Moeda = contaContabilCategoria.Moeda;
                                linha.ContaContabilContraPartida = contaContabilDaCategoria;
                            }
                            break;
                        }
                    // Tries company accounts first and partners only when none matches, so a
                    // number registered for both resolves to the company account.
                    case ExtratoTransacaoIdentificadaEnum.ContaDaEmpresaOuContaDoParceiro:
                        {
                            // Same matching rule as the ContaDaEmpresa case, including the
                            // optional agency comparison.
                            ContaBancariaDaEmpresa contaBancariaDaEmpresa = _extratoConfiguracao?.UsarAgenciaParaIdentificacaoDaContaBancaria == true ?
                                contasBancariasDaEmpresa.FirstOrDefault(c => c.CodigoDoPais == bancoDeOrigem.Pais && c.CodigoDoBanco == bancoDeOrigem.Codigo && SemZerosAEsquerda(c.NumeroDaAgencia.SomenteNumeros()) == SemZerosAEsquerda(agenciaOrigem) && SemZerosAEsquerda(c.NumeroDaConta.SomenteNumeros()) == SemZerosAEsquerda(contaOrigem)) :
                                contasBancariasDaEmpresa.FirstOrDefault(c => c.CodigoDoPais == bancoDeOrigem.Pais && c.CodigoDoBanco == bancoDeOrigem.Codigo && SemZerosAEsquerda(c.NumeroDaConta.SomenteNumeros()) == SemZerosAEsquerda(contaOrigem));

                            if (contaBancariaDaEmpresa != null)
                            {
                                // As in the company-only case, a matched account without a linked
                                // ledger account throws.
                                if (string.IsNullOrEmpty(contaBancariaDaEmpresa.ContaContabil))
                                    throw new Exception($"Conta bancária [{contaBancariaDaEmpresa.NumeroDaConta}] da emmpresa sem conta contábil vinculada");

                                ContaContabilDoSap contaContabilDoBancoDaEmpresa = _todasAsContaContabilDoSap.ObterPor(contaBancariaDaEmpresa.ContaContabil);
                                ContaContabilDoSap contaContabilDoLancamentoCategoria = _todasAsContaContabilDoSap.ObterPor(contaContabilDaCategoria);

                                // Blanks the bank ledger account's currency when it is the local
                                // one, as above.
                                if (contaContabilDoBancoDaEmpresa.Moeda.Contains(CodigoMoedaCorrente) || (contaContabilDoBancoDaEmpresa.Moeda == empresaCorrente.MoedaCorrente))
                                    contaContabilDoBancoDaEmpresa.Moeda = string.Empty;

                                if (string.IsNullOrEmpty(contaContabilDoBancoDaEmpresa?.CnpjFilial))
                                {
                                    lancamentoContabilLinha.ContaContabil = contaBancariaDaEmpresa.ContaContabil;
                                    lancamentoContabilLinha.Moeda = contaContabilDoBancoDaEmpresa?.Moeda;
                                    linha.ContaContabilContraPartida = contaBancariaDaEmpresa.ContaContabil;
                                }
                                else
                                {
                                    // Same 8-character CNPJ root comparison as above. Equals on
                                    // two strings gives the same answer whichever side calls it.
                                    string cnpjBase = contaContabilDoBancoDaEmpresa.CnpjFilial.RemovaSimbolos().Substring(0, 8);
                                    string cnpjBaseOrigem = linha.CnpjFilial.RemovaSimbolos().Substring(0, 8);
                                    lancamentoContabilLinha.ContaContabil = cnpjBaseOrigem.Equals(cnpjBase) ? contaBancariaDaEmpresa.ContaContabil : contaTransitoriaCategoria;
                                    linha.ContaContabilContraPartida = cnpjBaseOrigem.Equals(cnpjBase) ? contaBancariaDaEmpresa.ContaContabil : contaTransitoriaCategoria;
                                    lancamentoContabilLinha.Moeda = cnpjBaseOrigem.Equals(cnpjBase) ? contaContabilDoBancoDaEmpresa.Moeda : contaContabilDoLancamentoCategoria != null ? contaContabilDoLancamentoCategoria.Moeda : null; //Conta de transitoria muda a moeda da filial daquele CNPJ diferente.
                                }
                            }
                            else
                            {
                                // Reached only when no company account matched. The partner lookup
                                // uses the same key as the ContaDoParceiro case.
                                ContaBancariaDoParceiro contaBancariaDoParceiro = _todasAsContasBancariasDoParceiro.ObterPorChave(bancoDeOrigem.Pais, bancoDeOrigem.Codigo, contaOrigem);

                                if (contaBancariaDoParceiro != null)
                                {
                                    lancamentoContabilLinha.ParceiroCodigo = contaBancariaDoParceiro.CodigoDoParceiro;
                                    linha.ContaContabilContraPartida = contaBancariaDoParceiro.CodigoDoParceiro;
                                }
                                else
                                {
                                    // Neither a company nor a partner account matched, so the
                                    // category account and its currency are used.
                                    lancamentoContabilLinha.ContaContabil = contaContabilDaCategoria;
                                    lancamentoContabilLinha.Moeda = contaContabilCategoria.Moeda;
                                    linha.ContaContabilContraPartida = contaContabilDaCategoria;
                                }
                            }
                            break;
                        }
                    case ExtratoTransacaoIdentificadaEnum.Nao:
                        {
                            lancamentoContabilLinha.ContaContabil = contaContabilDaCategoria;
                            lancamentoContabilLinha.Moeda = contaContabilCategoria.Moeda;
                            linha.ContaContabilContraPartida = contaContabilDaCategoria;
                            break;
                        }
                    // Any enum value not listed falls back to the category account, the same
                    // result as the unmatched cases.
                    default:
                        lancamentoContabilLinha.ContaContabil = contaContabilDaCategoria;
                        lancamentoContabilLinha.Moeda = contaContabilCategoria.Moeda;
                        linha.ContaContabilContraPartida = contaContabilDaCategoria;
                        break;
                }
            }
        }

        /// <summary>
        /// Follows the same decision as PreencherContaDoLancamentoDaCategoria, but for pre-entry
        /// lines. It sets only ContaContabil or ParceiroCodigo and never reads or writes any
        /// currency. Callers should note that contasBancariasDaEmpresa comes before
        /// contaTransitoriaCategoria here, the reverse of the journal-entry variant.
        /// </summary>
        private void PreencherContaDoLancamentoDaCategoriaPreLancamento(
           PreLancamentoContabilLinha lancamentoContabilLinha,
           ExtratoProcessamentoLinha linha,
           string contaContabilDaCategoria,
           List<Banco> bancos,
           List<ContaBancariaDaEmpresa> contasBancariasDaEmpresa,
           string contaTransitoriaCategoria)
        {
            // Same leading-zero normalisation as the journal-entry variant; blank input gives an
            // empty string.
            string contaOrigem = string.IsNullOrEmpty(linha.ContaOrigem?.Trim()) ? string.Empty : linha.ContaOrigem.Trim().SomenteNumeros().To<long>().ToString();
            string agenciaOrigem = string.IsNullOrEmpty(linha.AgenciaOrigem?.Trim()) ? string.Empty : linha.AgenciaOrigem.Trim().SomenteNumeros().To<long>().ToString();

            // Thrown before any assignment, with the same diagnostic text as the journal-entry
            // variant.
            if (string.IsNullOrEmpty(contaContabilDaCategoria))
            {
                throw new Exception($"Faltando conta contra-partida, Processo: Adição de Lançamento Contábil, Conta contábil[{linha.ContaContabil}],"
                    + $"Data[{linha.DataContabil}], Histórico[{linha.Historico}], Valor do Lançamento[{linha.ValorLancamento}]");
            }

            // No origin account, or a line marked as not identified, goes straight to the category
            // account. No ledger lookup is needed, since currency is not set here.
            if (string.IsNullOrEmpty(contaOrigem.Trim()) || (linha.TransacaoIdentificadaEnum == ExtratoTransacaoIdentificadaEnum.Nao))
            {
                lancamentoContabilLinha.ContaContabil = contaContabilDaCategoria;
                linha.ContaContabilContraPartida = contaContabilDaCategoria;
            }
            else if (string.IsNullOrEmpty(linha.BancoOrigem))
            {
                lancamentoContabilLinha.ContaContabil = contaContabilDaCategoria;
                linha.ContaContabilContraPartida = contaContabilDaCategoria;
            }
            else
            {
                // The bank is matched by Codigo alone, and the first hit wins.
                Banco bancoDeOrigem = bancos.FirstOrDefault(b => b.Codigo == linha.BancoOrigem);

                if (bancoDeOrigem == null)
                    throw new Exception($"Banco de origem [{linha.BancoOrigem}] não encontrado no cadastros de bancos do SAP");

                switch (linha.TransacaoIdentificadaEnum)
                {
                    case ExtratoTransacaoIdentificadaEnum.ContaDaEmpresa:
                        {
                            // A company account must match country, bank and account digits
                            // without leading zeros, plus agency digits when the configuration
                            // flag is true.
                            ContaBancariaDaEmpresa contaBancariaDaEmpresa = _extratoConfiguracao?.UsarAgenciaParaIdentificacaoDaContaBancaria == true ?
                                contasBancariasDaEmpresa.FirstOrDefault(c => c.CodigoDoPais == bancoDeOrigem.Pais && c.CodigoDoBanco == bancoDeOrigem.Codigo && SemZerosAEsquerda(c.NumeroDaAgencia.SomenteNumeros()) == SemZerosAEsquerda(agenciaOrigem) && SemZerosAEsquerda(c.NumeroDaConta.SomenteNumeros()) == SemZerosAEsquerda(contaOrigem)) :
                                contasBancariasDaEmpresa.FirstOrDefault(c => c.CodigoDoPais == bancoDeOrigem.Pais && c.CodigoDoBanco == bancoDeOrigem.Codigo && SemZerosAEsquerda(c.NumeroDaConta.SomenteNumeros()) == SemZerosAEsquerda(contaOrigem));

                            // No company account matched, so the category account is used and the
                            // switch is left.
                            if (contaBancariaDaEmpresa == null)
                            {
                                lancamentoContabilLinha.ContaContabil = contaContabilDaCategoria;
                                linha.ContaContabilContraPartida = contaContabilDaCategoria;
                                break;
                            }

                            if (string.IsNullOrEmpty(contaBancariaDaEmpresa.ContaContabil))
                                throw new Exception($"Conta bancária [{contaBancariaDaEmpresa.NumeroDaConta}] da emmpresa sem conta contábil vinculada");

                            // Only the bank's ledger account is fetched, and only for its branch
                            // CNPJ.
                            ContaContabilDoSap contaContabilDoBancoDaEmpresa = _todasAsContaContabilDoSap.ObterPor(contaBancariaDaEmpresa.ContaContabil);

                            // With no branch CNPJ, the bank's ledger account is used directly.
                            if (string.IsNullOrEmpty(contaContabilDoBancoDaEmpresa?.CnpjFilial))
                            {
                                lancamentoContabilLinha.ContaContabil = contaBancariaDaEmpresa.ContaContabil;
                                linha.ContaContabilContraPartida = contaBancariaDaEmpresa.ContaContabil;
                            }
                            else
                            {
                                // Compares the first 8 characters of each CNPJ without symbols;
                                // strings shorter than 8 throw.
                                string cnpjBase = contaContabilDoBancoDaEmpresa.CnpjFilial.RemovaSimbolos().Substring(0, 8);
                                string cnpjBaseOrigem = linha.CnpjFilial.RemovaSimbolos().Substring(0, 8);
                                // Same root selects the bank's ledger account; a different root
                                // selects the transitory account.
                                lancamentoContabilLinha.ContaContabil = cnpjBase.Equals(cnpjBaseOrigem) ? contaBancariaDaEmpresa.ContaContabil : contaTransitoriaCategoria;
                                linha.ContaContabilContraPartida = cnpjBase.Equals(cnpjBaseOrigem) ? contaBancariaDaEmpresa.ContaContabil : contaTransitoriaCategoria;
                            }
                            break;
                        }
                    case ExtratoTransacaoIdentificadaEnum.ContaDoParceiro:
                        {
                            // Partner lookup by country, bank code and normalised account, as in
                            // the journal-entry variant.
                            ContaBancariaDoParceiro contaBancariaDoParceiro = _todasAsContasBancariasDoParceiro.ObterPorChave(bancoDeOrigem.Pais, bancoDeOrigem.Codigo, contaOrigem);

                            if (contaBancariaDoParceiro != null)
                            {
                                // ContaContabilContraPartida receives the partner code, not a
                                // ledger account.
                                lancamentoContabilLinha.ParceiroCodigo = contaBancariaDoParceiro.CodigoDoParceiro;
                                linha.ContaContabilContraPartida = contaBancariaDoParceiro.CodigoDoParceiro;
                            }
                            else
                            {
                                lancamentoContabilLinha.ContaContabil = contaContabilDaCategoria;
                                linha.ContaContabilContraPartida = contaContabilDaCategoria;
                            }
                            break;
                        }
                    case ExtratoTransacaoIdentificadaEnum.ContaDaEmpresaOuContaDoParceiro:
                        {
                            // Company accounts are tried before partner accounts, using the same
                            // matching rule as above.
                            ContaBancariaDaEmpresa contaBancariaDaEmpresa = _extratoConfiguracao?.UsarAgenciaParaIdentificacaoDaContaBancaria == true ?
                                contasBancariasDaEmpresa.FirstOrDefault(c => c.CodigoDoPais == bancoDeOrigem.Pais && c.CodigoDoBanco == bancoDeOrigem.Codigo && SemZerosAEsquerda(c.NumeroDaAgencia.SomenteNumeros()) == SemZerosAEsquerda(agenciaOrigem) && SemZerosAEsquerda(c.NumeroDaConta.SomenteNumeros()) == SemZerosAEsquerda(contaOrigem)) :
                                contasBancariasDaEmpresa.FirstOrDefault(c => c.CodigoDoPais == bancoDeOrigem.Pais && c.CodigoDoBanco == bancoDeOrigem.Codigo && SemZerosAEsquerda(c.NumeroDaConta.SomenteNumeros()) == SemZerosAEsquerda(contaOrigem));

                            if (contaBancariaDaEmpresa != null)
                            {
                                // A matched company account without a linked ledger account
                                // throws.
                                if (string.IsNullOrEmpty(contaBancariaDaEmpresa.ContaContabil))
                                    throw new Exception($"Conta bancária [{contaBancariaDaEmpresa.NumeroDaConta}] da emmpresa sem conta contábil vinculada");

                                ContaContabilDoSap contaContabilDoBancoDaEmpresa = _todasAsContaContabilDoSap.ObterPor(contaBancariaDaEmpresa.ContaContabil);

                                if (string.IsNullOrEmpty(contaContabilDoBancoDaEmpresa?.CnpjFilial))
                                {
                                    lancamentoContabilLinha.ContaContabil = contaBancariaDaEmpresa.ContaContabil;
                                    linha.ContaContabilContraPartida = contaBancariaDaEmpresa.ContaContabil;
                                }
                                else
                                {
                                    // CNPJ root comparison decides between the bank's ledger
                                    // account and the transitory account.
                                    string cnpjBase = contaContabilDoBancoDaEmpresa.CnpjFilial.RemovaSimbolos().Substring(0, 8);
                                    string cnpjBaseOrigem = linha.CnpjFilial.RemovaSimbolos().Substring(0, 8);
                                    lancamentoContabilLinha.ContaContabil = cnpjBaseOrigem.Equals(cnpjBase) ? contaBancariaDaEmpresa.ContaContabil : contaTransitoriaCategoria;
                                    linha.ContaContabilContraPartida = cnpjBaseOrigem.Equals(cnpjBase) ? contaBancariaDaEmpresa.ContaContabil : contaTransitoriaCategoria;
                                }
                            }
                            else
                            {
                                // Partner lookup runs only after no company account matched.
                                ContaBancariaDoParceiro contaBancariaDoParceiro = _todasAsContasBancariasDoParceiro.ObterPorChave(bancoDeOrigem.Pais, bancoDeOrigem.Codigo, contaOrigem);

                                if (contaBancariaDoParceiro != null)
                                {
                                    lancamentoContabilLinha.ParceiroCodigo = contaBancariaDoParceiro.CodigoDoParceiro;
                                    linha.ContaContabilContraPartida = contaBancariaDoParceiro.CodigoDoParceiro;
                                }
                                else
                                {
                                    // With no match at all, the category account is used.
                                    lancamentoContabilLinha.ContaContabil = contaContabilDaCategoria;
                                    linha.ContaContabilContraPartida = contaContabilDaCategoria;
                                }
                            }
                            break;
                        }
                    case ExtratoTransacaoIdentificadaEnum.Nao:
                        {
                            lancamentoContabilLinha.ContaContabil = contaContabilDaCategoria;
                            linha.ContaContabilContraPartida = contaContabilDaCategoria;
                            break;
                        }
                    // Unlisted enum values fall back to the category account.
                    default:
                        lancamentoContabilLinha.ContaContabil = contaContabilDaCategoria;
                        linha.ContaContabilContraPartida = contaContabilDaCategoria;
                        break;
                }
            }
        }

        /// <summary>
        /// Makes account and agency numbers comparable however they were padded. Null becomes empty
        /// and every leading '0' is removed, so "00123" gives "123", while "000" gives an empty
        /// string and compares equal to an empty value.
        /// </summary>
        private static string SemZerosAEsquerda(string valor)
        {
            return (valor ?? string.Empty).TrimStart('0');
        }
        #endregion [ Métodos Auxiliares ]
    }
}
