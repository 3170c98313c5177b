/*
 * Describes the FEBRABAN CNAB 240 payment layout through ILayoutDePagamento: its identity, the
 * bank codes and country it covers, and three lookup tables for DOC purposes, occurrence codes and
 * the status each occurrence means. ObterSituacaoDasOcorrencias builds its table from the keys of
 * ObterOcorrencias, so a subclass that overrides the occurrences also changes which codes get a
 * status. Every property and method builds a new list or dictionary on each call, so callers may
 * change what they get without affecting the layout or other callers. Only the members marked
 * virtual can be changed by a subclass.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.Pagamento.Febraban.Cnab240
{
    /// <summary>
    /// Payment layout in the FEBRABAN 240-column standard, for both outgoing and return files. The
    /// banks whose layouts follow the standard derive from it and name their own code, description
    /// and bank; they share the standard's purposes and occurrence codes.
    /// </summary>
    public class FebrabanCnab240Layout : ILayoutDePagamento
    {
        /// <summary>
        /// Subclasses override the code and description to set themselves apart from the plain
        /// standard.
        /// </summary>
        public virtual string CodigoDoLayout => "FEBRABAN_PAG240";
        public virtual string DescricaoDoLayout => "Pagamentos Padrão FEBRABAN CNAB 240";
        // The banks whose files the standard's writer and reader handle (Uniprime, Unicred, Bradesco's
        // MultiPag, Itaú, JPMorgan) and FEBRABAN's code for every bank.
        public virtual List<string> CodigosDeBanco => new List<string> { "084", "136", "237", "341", "376", "999" };
        /// <summary>
        /// Not virtual, so every derived layout reports Brazil alone. A new list is built on each
        /// read.
        /// </summary>
        public List<string> Paises => new List<string> { "BR" };
        /// <summary>
        /// Not virtual, so every derived layout reports the value for both outgoing and return
        /// files.
        /// </summary>
        public int TipoLayout => EnumTipoLayoutGenerico.LayoutRemessaERetorno.To<int>();
        /// <summary>
        /// Virtual, so a derived bank layout can report that it lacks Pix.
        /// </summary>
        public virtual bool PixImplementado => true;

        /// <summary>
        /// DOC purposes of the standard; a new dictionary on every call.
        /// </summary>
        public virtual Dictionary<string, string> ObterFinalidades()
        {
            // Keys are two-digit text as written in the file, for example "07" for salaries. A
            // code outside this set finds no entry.
            return new Dictionary<string, string>
            {
                ["01"] = "Crédito em conta corrente",
                ["02"] = "Pagamento de aluguel/condomínios",
                ["03"] = "Pagamento de duplicata/títulos",
                ["04"] = "Pagamento de honorários",
                ["05"] = "Pagamento de dividendos",
                ["06"] = "Pagamento de mensalidade escolar",
                ["07"] = "Pagamento de salários",
                ["08"] = "Pagamento a fornecedores",
                ["09"] = "Operações de câmbios/fundos/bolsa de valores",
                ["10"] = "Repasse de arrecadação/pagamento de tributos",
                ["11"] = "Transferência internacional em real",
                ["12"] = "DOC para poupança",
                ["13"] = "DOC para depósito judicial",
                ["14"] = "Pensão alimentícia",
                ["15"] = "Restituição de imposto de renda",
                ["99"] = "Outros"
            };
        }

        /// <summary>
        /// Occurrence codes of the standard, two characters each, as the return file carries them
        /// in its occurrence field (up to five codes).
        /// </summary>
        public virtual Dictionary<string, string> ObterOcorrencias()
        {
            // Lookups use the dictionary's default case-sensitive string comparison, so "AG"
            // matches but "ag" does not. A field of up to five codes has to be split into pairs of
            // characters before it is looked up here.
            return new Dictionary<string, string>
            {
                ["00"] = "Crédito ou Débito Efetivado",
                ["01"] = "Insuficiência de Fundos - Débito Não Efetuado",
                ["02"] = "Crédito ou Débito Cancelado pelo Pagador/Credor",
                ["03"] = "Débito Autorizado pela Agência - Efetuado",
                ["AA"] = "Controle Inválido",
                ["AB"] = "Tipo de Operação Inválido",
                ["AC"] = "Tipo de Serviço Inválido",
                ["AD"] = "Forma de Lançamento Inválida",
                ["AE"] = "Tipo/Número de Inscrição Inválido",
                ["AF"] = "Código de Convênio Inválido",
                ["AG"] = "Agência/Conta Corrente/DV Inválido",
                ["AH"] = "Número Sequencial do Registro no Lote Inválido",
                ["AI"] = "Código de Segmento de Detalhe Inválido",
                ["AJ"] = "Tipo de Movimento Inválido",
                ["AK"] = "Código da Câmara de Compensação do Banco Favorecido/Depositário Inválido",
                ["AL"] = "Código do Banco Favorecido ou Depositário Inválido",
                ["AM"] = "Agência Mantenedora da Conta Corrente do Favorecido Inválida",
                ["AN"] = "Conta Corrente/DV do Favorecido Inválido",
                ["AO"] = "Nome do Favorecido Não Informado",
                ["AP"] = "Data Lançamento Inválida",
                ["AQ"] = "Tipo/Quantidade da Moeda Inválido",
                ["AR"] = "Valor do Lançamento Inválido",
                ["AS"] = "Aviso ao Favorecido - Identificação Inválida",
                ["AT"] = "Tipo/Número de Inscrição do Favorecido Inválido",
                ["AU"] = "Logradouro do Favorecido Não Informado",
                ["AV"] = "Número do Local do Favorecido Não Informado",
                ["AW"] = "Cidade do Favorecido Não Informada",
                ["AX"] = "CEP/Complemento do Favorecido Inválido",
                ["AY"] = "Sigla do Estado do Favorecido Inválida",
                ["AZ"] = "Código/Nome do Banco Depositário Inválido",
                ["BA"] = "Código/Nome da Agência Depositária Não Informado",
                ["BB"] = "Seu Número Inválido",
                ["BC"] = "Nosso Número Inválido",
                ["BD"] = "Inclusão Efetuada com Sucesso",
                ["BE"] = "Alteração Efetuada com Sucesso",
                ["BF"] = "Exclusão Efetuada com Sucesso",
                ["BG"] = "Agência/Conta Impedida Legalmente",
                ["CA"] = "Código de Barras - Código do Banco Inválido",
                ["CB"] = "Código de Barras - Código da Moeda Inválido",
                ["CC"] = "Código de Barras - Dígito Verificador Geral Inválido",
                ["CD"] = "Código de Barras - Valor do Título Inválido",
                ["CE"] = "Código de Barras - Campo Livre Inválido",
                ["CF"] = "Valor do Documento Inválido",
                ["CG"] = "Valor do Abatimento Inválido",
                ["CH"] = "Valor do Desconto Inválido",
                ["CI"] = "Valor de Mora Inválido",
                ["CJ"] = "Valor da Multa Inválido",
                ["CK"] = "Valor do IR Inválido",
                ["CL"] = "Valor do ISS Inválido",
                ["CM"] = "Valor do IOF Inválido",
                ["CN"] = "Valor de Outras Deduções Inválido",
                ["CO"] = "Valor de Outros Acréscimos Inválido",
                ["CP"] = "Valor do INSS Inválido",
                ["HA"] = "Lote Não Aceito",
                ["HB"] = "Inscrição da Empresa Inválida para o Contrato",
                ["HC"] = "Convênio com a Empresa Inexistente/Inválido para o Contrato",
                ["HD"] = "Agência/Conta Corrente da Empresa Inexistente/Inválido para o Contrato",
                ["HE"] = "Tipo de Serviço Inválido para o Contrato",
                ["HF"] = "Conta Corrente da Empresa com Saldo Insuficiente",
                ["HG"] = "Lote de Serviço Fora de Sequência",
                ["HH"] = "Lote de Serviço Inválido",
                ["HI"] = "Arquivo Não Aceito",
                ["HJ"] = "Tipo de Registro Inválido",
                ["HK"] = "Código Remessa/Retorno Inválido",
                ["HL"] = "Versão de Layout Inválida",
                ["PA"] = "Pix Não Efetivado",
                ["PB"] = "Transação Interrompida por Erro no PSP do Recebedor",
                ["PC"] = "Conta Transacional Encerrada no PSP do Recebedor",
                ["PD"] = "Tipo Incorreto para a Conta Transacional",
                ["PE"] = "Tipo de Transação Não Suportado na Conta Transacional",
                ["PF"] = "CPF/CNPJ do Recebedor Inconsistente com o Titular da Conta",
                ["PG"] = "CPF/CNPJ do Recebedor Incorreto",
                ["PH"] = "Ordem Rejeitada pelo PSP do Recebedor",
                ["PI"] = "ISPB do PSP do Pagador Inválido ou Inexistente",
                ["PJ"] = "Chave Não Cadastrada no DICT",
                ["PK"] = "QR Code Inválido/Vencido",
                ["PL"] = "Forma de Iniciação Inválida",
                ["PM"] = "Chave de Pagamento Inválida",
                ["PN"] = "Chave de Pagamento Não Informada",
                ["TA"] = "Lote Não Aceito - Totais do Lote com Diferença",
                ["YA"] = "Título Não Encontrado",
                ["YB"] = "Identificador Registro Opcional Inválido",
                ["YC"] = "Código Padrão Inválido",
                ["YD"] = "Código de Ocorrência Inválido",
                ["YE"] = "Complemento de Ocorrência Inválido",
                ["YF"] = "Alegação Já Informada",
                ["ZA"] = "Agência/Conta do Favorecido Substituída",
                ["ZE"] = "Título Bloqueado na Base",
                ["ZI"] = "Beneficiário Divergente",
                ["ZJ"] = "Limite de Pagamentos Parciais Excedido",
                ["ZK"] = "Boleto Já Liquidado"
            };
        }

        /// <summary>
        /// "00" and "03" are settled, "BD" and "BE" scheduled, "BF" cancelled; every other code of
        /// ObterOcorrencias is a rejection.
        /// </summary>
        public virtual Dictionary<string, int> ObterSituacaoDasOcorrencias()
        {
            // Each call builds the table anew and calls ObterOcorrencias, including any override
            // of it, to get the keys.
            var situacoes = new Dictionary<string, int>();
            // First every known code is marked as a rejection. With the standard's 91 codes this
            // gives 91 entries, all Rejeitado.
            foreach (var codigo in ObterOcorrencias().Keys)
                situacoes[codigo] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>();

            // Then five codes are overwritten. "00" and "03" become Liquidado, "BD" and "BE"
            // Agendado and "BF" Cancelado, which leaves 86 rejections. For example, "AG" stays
            // Rejeitado and "BE" becomes Agendado. These five are assigned even when an override
            // of ObterOcorrencias lacks them, and in that case they are added as new keys.
            situacoes["00"] = SituacaoDaOcorrenciaEnum.Liquidado.To<int>();
            situacoes["03"] = SituacaoDaOcorrenciaEnum.Liquidado.To<int>();
            situacoes["BD"] = SituacaoDaOcorrenciaEnum.Agendado.To<int>();
            situacoes["BE"] = SituacaoDaOcorrenciaEnum.Agendado.To<int>();
            situacoes["BF"] = SituacaoDaOcorrenciaEnum.Cancelado.To<int>();
            // The values are the enum's numbers as int, so callers compare them with
            // SituacaoDaOcorrenciaEnum members converted the same way.
            return situacoes;
        }
    }
}
