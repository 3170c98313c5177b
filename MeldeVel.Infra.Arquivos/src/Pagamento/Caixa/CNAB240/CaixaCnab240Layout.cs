/*
 * Describes the Caixa CNAB 240 payment layout to the rest of the program through
 * ILayoutDePagamento: identifying properties (layout code, description, bank code 104, country BR,
 * layout type, Pix flag) plus three lookup tables. ObterFinalidades maps purpose codes to
 * descriptions, ObterOcorrencias maps two-character return codes to messages, and
 * ObterSituacaoDasOcorrencias maps the same codes to a situação stored as an int. The two
 * occurrence tables carry the same key set, so a code read from a return file can be resolved both
 * to text and to a status. Nothing is stored in fields, every table is rebuilt on each call, and
 * no call order is required.
 */
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Tipos.Extensoes;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.Pagamento.Caixa.CNAB240
{
    /// <summary>
    /// Holds no fields and no constructor logic, so one instance can be shared freely; every member
    /// computes its value on each access. When a code is added to or removed from ObterOcorrencias,
    /// the same change belongs in ObterSituacaoDasOcorrencias, or that code can be turned into text
    /// but not into a status, or the reverse.
    /// </summary>
    public class CaixaCnab240Layout : ILayoutDePagamento
    {
        /// <summary>
        /// Identifier for this layout; its "104" prefix is the same value returned by
        /// CodigosDeBanco, so the two should change together if the bank code ever differs.
        /// </summary>
        public string CodigoDoLayout => "104_CNAB240";
        /// <summary>
        /// Human-readable name returned as is; unlike the table values below it carries no padding.
        /// </summary>
        public string DescricaoDoLayout => "Caixa Padrão CNAB 240";
        /// <summary>
        /// Expression-bodied, so each read builds a new single-element list; a caller that adds or
        /// removes items changes only its own copy, and the next read again returns just "104".
        /// </summary>
        public List<string> CodigosDeBanco => new List<string> { "104" };
        /// <summary>
        /// Same pattern as CodigosDeBanco: a fresh list with the single entry "BR" on every access,
        /// so callers cannot alter what later readers see.
        /// </summary>
        public List<string> Paises => new List<string> { "BR" };
        /// <summary>
        /// Converted through the To&lt;int&gt;() extension on each read rather than cached; callers
        /// compare against the int value, so reordering or renumbering members of
        /// EnumTipoLayoutGenerico changes what this property reports.
        /// </summary>
        public int TipoLayout => EnumTipoLayoutGenerico.LayoutRemessaERetorno.To<int>();
        /// <summary>
        /// Constant flag; the occurrence tables below include Pix-specific return codes (the P and
        /// W groups, among others), which is what a Pix payment through this layout can come back
        /// with.
        /// </summary>
        public bool PixImplementado => true;

        /// <summary>
        /// Returns the purpose (finalidade) codes this layout offers, keyed by code with a
        /// description as the value. A new dictionary is built on every call, so callers may edit
        /// the result without affecting later calls, at the cost of rebuilding it each time.
        /// </summary>
        public Dictionary<string, string> ObterFinalidades()
        {
            // Keys "01-1" and "01-2" sit next to "01" as separate entries, so a lookup needs the
            // exact string: "01" finds only the generic credit entry, never the current-account or
            // savings ones. Values are padded with trailing spaces to a common width; consumers
            // get the padded text unless they trim it. The indexer-initializer form means a
            // repeated key would silently overwrite the earlier value instead of throwing as Add
            // would, so duplicates must be checked by eye.
            Dictionary<string, string> retorno = new Dictionary<string, string>
            {
            ["01"] = "Crédito em conta                             ",
            ["01-1"] = "Créditos em Conta Corrente                 ",
            ["01-2"] = "Créditos em Conta Poupança                 ",
            ["02"] = "Pagamento de aluguel/condomínio              ",
            ["03"] = "Pagamento de duplicatas/títulos              ",
            ["04"] = "Pagamento de dividendos                      ",
            ["05"] = "Pagamento de mensalidade escolar             ",
            ["06"] = "Pagamento de salários                        ",
            ["07"] = "Pagamento de fornecedores/honorários         ",
            ["08"] = "Operações de câmbio/fundos/bolsa de valores  ",
            ["09"] = "Repasse de arrecadação/pagamento de tributos ",
            ["10"] = "Transferência internacional real             ",
            ["11"] = "DOC para poupança                            "
            };

            // The dictionary uses the default comparer, which is ordinal and case-sensitive, so a
            // code must match in case and carry no surrounding spaces to be found.
            return retorno;
        }

        /// <summary>
        /// Returns the message text for every return code this layout recognises, keyed by the code
        /// as it appears in the return file. Like the other tables it is rebuilt per call, so the
        /// caller owns the returned instance.
        /// </summary>
        public Dictionary<string, string> ObterOcorrencias()
        {
            // Keys fall into families: "00" to "03" are numeric result codes, while letter pairs
            // group related errors (H for file and batch header problems, A and B for record
            // fields, C for barcode and amount fields, P and W for Pix, T for batch trailers, Y
            // and Z for title and payee issues). Values are padded to a common width, with the
            // "00" entry padded by tab characters rather than spaces, so trimming with the default
            // whitespace rules handles both. A repeated key would overwrite silently because of
            // the indexer-initializer form.
            Dictionary<string, string> retorno = new Dictionary<string, string>
            {
            ["00"] = "Crédito ou Débito Efetivado\t\t\t\t\t\t\t\t\t\t\t\t", // Retorno OK, Debitado ou Creditado
            ["01"] = "Insuficiência de Fundos - Débito não efetuado                             ", // Rejeitado
            ["02"] = "Crédito ou Débito Cancelado pelo Pagador/Credor                           ", // Rejeitado
            ["03"] = "Débito Autorizado pela Agência - Efetuado                                 ", // Efetivado

            // Retorno CNAB
            ["HA"] = "Lote não aceito                                                           ",
            ["HB"] = "Inscrição da Empresa Inválida para o Contrato                             ",
            ["HC"] = "Convênio com a Empresa Inexistente/Inválido para o Contrato               ",
            ["HD"] = "Agência/Conta Corrente da Empresa Inexistente/Inválido para o Contrato    ",
            ["HE"] = "Tipo de Serviço Inválido para o Contrato                                  ",
            ["HF"] = "Conta Corrente da Empresa com Saldo Insuficiente                          ",
            ["HG"] = "Lote de Serviço fora de Sequência                                         ",
            ["HH"] = "Lote de serviço inválido                                                  ",
            ["HI"] = "Número da remessa inválido                                                ",
            ["HJ"] = "Arquivo sem “HEADER”                                                      ",
            ["HK"] = "Código remessa/retorno inválido                                           ",
            ["HL"] = "Versão de layout inválida                                                 ",
            ["HM"] = "Versão do arquivo inválido                                                ",
            ["HV"] = "Quantidade de parcela inválida                                            ",
            ["AA"] = "Controle inválido                                                         ",
            ["AB"] = "Tipo de operação inválido                                                 ",
            ["AC"] = "Tipo de serviço inválido                                                  ",
            ["AD"] = "Forma de Lançamento inválida                                              ",
            ["AE"] = "Tipo/Número de inscrição inválido                                         ",
            ["AF"] = "Código de convênio inválido                                               ",
            ["AG"] = "Agência/Conta corrente/DV inválido                                        ",
            ["AH"] = "Número sequencial do registro no lote inválido                            ",
            ["AI"] = "Código de segmento de detalhe inválido                                    ",
            ["AJ"] = "Tipo de movimento inválido                                                ",
            ["AK"] = "Código da câmara de compensação do banco favorecido/depositário inválido  ",
            ["AL"] = "Código do banco favorecido ou depositário inválido                        ",
            ["AM"] = "Agência mantenedora da conta corrente do favorecido inválida              ",
            ["AN"] = "Conta Corrente / DV do favorecido inválido                                ",
            ["AO"] = "Nome do favorecido não informado                                          ",
            ["AP"] = "Data de lançamento inválido                                               ",
            ["AQ"] = "Tipo/quantidade de moeda inválida                                         ",
            ["AR"] = "Valor do lançamento inválido                                              ",
            ["AS"] = "Aviso ao favorecido - identificação inválida                              ",
            ["AT"] = "Tipo/número de inscrição do favorecido inválido                           ",
            ["AU"] = "Logradouro do favorecido não informado                                    ",
            ["AV"] = "Número do local do favorecido não informado                               ",
            ["AW"] = "Cidade do favorecido não informada                                        ",
            ["AX"] = "CEP/complemento do favorecido inválido                                    ",
            ["AY"] = "Sigla do Estado do Favorecido Inválido                                    ",
            ["AZ"] = "Código/nome do banco depositário inválido                                 ",
            ["BA"] = "Código/nome da agência depositária não informado                          ",
            ["BB"] = "Seu número inválido                                                       ",
            ["BC"] = "Nosso número inválido                                                     ",
            ["BD"] = "Inclusão efetuada com sucesso                                             ",
            ["BE"] = "Alteração efetuada com sucesso                                            ",
            ["BF"] = "Exclusão efetuada com sucesso                                             ",
            ["BG"] = "Agência/conta impedida legalmente                                         ",
            ["BK"] = "Documento vencido                                                         ",
            ["BL"] = "Valor da parcela inválido                                                 ",
            ["BV"] = "Tipo boleto não admite juros/multa/desc/abatimento                        ",
            ["BX"] = "Data limite para pagamento inválido                                       ",
            ["BY"] = "Validação do título indisponível                                          ",
            ["BZ"] = "Inclusão efetuada sem validação do título                                 ",
            ["CA"] = "Código de barras - código do banco inválido                               ",
            ["CB"] = "Código de barras - código da moeda inválida                               ",
            ["CC"] = "Código de barras - dígito verificador geral inválido                      ",
            ["CD"] = "Código de barras - valor do título inválido                               ",
            ["CE"] = "Código de barras - campo livre inválido                                   ",
            ["CF"] = "Valor do documento inválido                                               ",
            ["CG"] = "Valor do abatimento inválido                                              ",
            ["CH"] = "Valor do desconto inválido                                                ",
            ["CI"] = "Valor de mora inválido                                                    ",
            ["CJ"] = "Valor da multa inválido                                                   ",
            ["CK"] = "Valor do IR inválido                                                      ",
            ["CL"] = "Valor do ISS inválido                                                     ",
            ["CM"] = "Valor do IOF inválido                                                     ",
            ["CN"] = "Valor de outras deduções inválido                                         ",
            ["CO"] = "Valor de outros acréscimos inválido                                       ",
            ["CP"] = "Valor do INSS inválido                                                    ",
            ["CQ"] = "Código de barras inválido                                                 ",
            ["DA"] = "Beneficiário não cadastrado                                               ",
            ["DB"] = "Situação do beneficiário não permite pagamento                            ",
            ["DE"] = "ID não tratado via SIACC                                                  ",
            ["DF"] = "ID com outras falhas                                                      ",
            ["PA"] = "Serviço Pix indisponível                                                  ",
            ["PG"] = "CPF/CNPJ inválido/não preenchido - Pix                                    ",
            ["PH"] = "Transação não finalizada pelo banco pagador, tente novamente mais tarde - Pix",
            ["PI"] = "QR Code diferente de dinâmico com vencimento - Pix QR Code                ",
            ["PP"] = "Valor do pagamento inválido - Pix QR Code                                 ",
            ["PX"] = "Transação não autorizada pelo banco recebedor, utilize outra chave Pix     ",
            ["TA"] = "Lote não aceito - totais de lote com diferença                            ",
            ["TB"] = "Lote sem trailler                                                         ",
            ["TC"] = "Lote de Arquivo sem trailler                                              ",
            ["WA"] = "Valor supera o limite permitido - Pix                                     ",
            ["WC"] = "Inclusão rejeitada - contingência Pix                                     ",
            ["WD"] = "Ultrapassou horário permitido para pagamento - Pix                        ",
            ["WE"] = "CPF/CNPJ recebedor inconsistente com o titular da conta - Pix             ",
            ["WK"] = "Tipo de chave Pix inválida                                                ",
            ["WL"] = "Tipo de chave Pix não preenchido                                          ",
            ["WM"] = "Chave Pix não localizada ou inválida                                      ",
            ["WN"] = "Não foi informada chave Pix                                               ",
            ["WW"] = "Sacador/avalista divergente                                               ",
            ["YA"] = "Título não encontrado                                                     ",
            ["YB"] = "Identificador registro opcional inválido                                  ",
            ["YC"] = "Código padrão inválido                                                    ",
            ["YD"] = "Código de ocorrência inválido                                             ",
            ["YE"] = "Complemento de ocorrência inválido                                        ",
            ["YF"] = "Alegação já informada                                                     ",
            ["ZA"] = "Agência/conta do favorecido substituída                                   ",
            ["ZE"] = "Título bloqueado na base                                                  ",
            ["ZJ"] = "Limite de pagamentos parciais excedidos                                   ",
            ["ZK"] = "Pagamento Rejeitado - Boleto Já Liquidado                                 ",
            ["ZQ"] = "Não permitida contratação de pagamento de Pix para convênio PF             ",
            ["ZW"] = "Dados do Pagador Incorretos                                               ",
            ["ZY"] = "Pagamento Rejeitado - Beneficiário Divergente                             "
            };

            // A code missing from this table has no entry: indexing the result throws
            // KeyNotFoundException, while TryGetValue returns false, so callers handling unknown
            // codes from a return file should use the latter.
            return retorno;
        }

        /// <summary>
        /// Classifies each return code into a situação from SituacaoDaOcorrenciaEnum, stored as an
        /// int, so a processed return line can be marked paid, scheduled or rejected. Its key set
        /// matches ObterOcorrencias one for one, which lets a caller look up both the message and
        /// the status with the same code. Built fresh per call like the other tables.
        /// </summary>
        public Dictionary<string, int> ObterSituacaoDasOcorrencias()
        {
            // Only four codes escape rejection: "00" and "03" map to Liquidado, and "BD" and "BE"
            // map to Agendado; every other code, including "BF" and "BZ", maps to Rejeitado. For
            // example, a return line carrying "BD" resolves here to Agendado and in
            // ObterOcorrencias to the inclusion-success message, while "HF" resolves to Rejeitado
            // with the insufficient-balance message. The int values come from To<int>(), so they
            // track the enum's underlying numbers and shift if those are renumbered.
            Dictionary<string, int> retorno = new Dictionary<string, int>
            {
                ["00"] = SituacaoDaOcorrenciaEnum.Liquidado.To<int>(),
                ["01"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["02"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["03"] = SituacaoDaOcorrenciaEnum.Liquidado.To<int>(),

                ["HA"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["HB"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["HC"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["HD"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["HE"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["HF"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["HG"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["HH"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["HI"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["HJ"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["HK"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["HL"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["HM"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["HV"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["AA"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["AB"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["AC"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["AD"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["AE"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["AF"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["AG"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["AH"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["AI"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["AJ"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["AK"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["AL"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["AM"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["AN"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["AO"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["AP"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["AQ"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["AR"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["AS"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["AT"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["AU"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["AV"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["AW"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["AX"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["AY"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["AZ"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["BA"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["BB"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["BC"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["BD"] = SituacaoDaOcorrenciaEnum.Agendado.To<int>(),
                ["BE"] = SituacaoDaOcorrenciaEnum.Agendado.To<int>(),
                ["BF"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["BG"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["BK"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["BL"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["BV"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["BX"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["BY"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["BZ"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["CA"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["CB"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["CC"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["CD"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["CE"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["CF"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["CG"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["CH"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["CI"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["CJ"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["CK"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["CL"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["CM"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["CN"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["CO"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["CP"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["CQ"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["DA"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["DB"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["DE"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["DF"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["PA"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["PG"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["PH"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["PI"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["PP"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["PX"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["TA"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["TB"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["TC"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["WA"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["WC"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["WD"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["WE"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["WK"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["WL"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["WM"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["WN"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["WW"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["YA"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["YB"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["YC"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["YD"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["YE"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["YF"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["ZA"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["ZE"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["ZJ"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["ZK"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["ZQ"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["ZW"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["ZY"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
            };

            // Same lookup rules as the message table: exact, case-sensitive keys, and an unlisted
            // code throws on indexer access but returns false from TryGetValue, so an unknown code
            // never silently falls into one of the three situações.
            return retorno;
        }

    }
}
