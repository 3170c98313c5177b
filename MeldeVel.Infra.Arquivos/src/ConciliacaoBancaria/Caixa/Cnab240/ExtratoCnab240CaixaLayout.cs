/*
 * Describes the Caixa CNAB 240 statement layout. A fixed code, a description, a bank code list and
 * a country list identify it, and two lookup tables are keyed by the same three-digit category
 * codes. One table gives each code a text description and the other gives it a debit or credit
 * situation. Code 000 means not informed, codes 101 to 122 are debits, and codes 201 to 214, 216
 * and 225 are credits. Code that holds a category code can look it up in both tables to label the
 * entry and set its side.
 */
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.Caixa.Cnab240
{
    /// <summary>
    /// Holds no state, and every member builds its value again on each access, so two calls never
    /// share a list or dictionary instance.
    /// </summary>
    public class ExtratoCnab240CaixaLayout : ILayoutDeExtrato
    {
        /// <summary>
        /// Fixed identifier string for this layout; its leading 104 is the same code listed in
        /// CodigosDeBanco.
        /// </summary>
        public string CodigoDoLayout => @"104_EXT_240";
        public string DescricaoDoLayout => @"Extrato Cnab 240 Caixa";
        /// <summary>
        /// Builds a new one-element list on every read, so a caller that adds to it changes only
        /// its own copy.
        /// </summary>
        public List<string> CodigosDeBanco => new List<string> { "104" };
        /// <summary>
        /// Country list, here only BR, rebuilt on each read like CodigosDeBanco.
        /// </summary>
        public List<string> Paises => new List<string> { "BR" };
        /// <summary>
        /// Converts the LayoutExtrato member of EnumTipoLayoutGenerico to its integer value through
        /// the To&lt;int&gt; extension, so the property exposes a plain int rather than the enum.
        /// </summary>
        public int TipoLayout => EnumTipoLayoutGenerico.LayoutExtrato.To<int>();

        /// <summary>
        /// Returns a fresh code-to-description table on each call. Most descriptions keep the
        /// trailing spaces written in the literals (105, for example, maps to Tarifas. followed by
        /// padding), so code that shows or compares them may need to trim.
        /// </summary>
        public Dictionary<string, string> ObterCategorias()
        {
            // The collection initializer calls Add for each pair, so a repeated key throws
            // ArgumentException when the method runs, not at compile time. A new code also belongs
            // in ObterSituacaoDasCategorias so both tables keep the same 39 keys.
            var dicCategoriasLayoutCem240ItauExtrato = new Dictionary<string, string>
            {
                { @"000", "Não informado"                },
                { @"101", "Cheques                       "                },
                { @"102", "Encargos                      "                },
                { @"103", "Estornos                      "                },
                { @"104", "Lançamento Avisado            "        },
                { @"105", "Tarifas.                      "                },
                { @"106", "Aplicação.                    "                },
                { @"107", "Empréstimo/Financiamento      "        },
                { @"108", "Câmbio.                       "                },
                { @"109", "CPMF.                         "                },
                { @"110", "IOF                           "                },
                { @"111", "Imposto de Renda              "        },
                { @"112", "Pagamento Fornecedores        "        },
                { @"113", "Pagamento Funcionários        "        },
                { @"114", "Saque Eletrônico              "        },
                { @"115", "Ações                         "                },
                { @"116", "Seguro                        "                },
                { @"117", "Transferência Entre Contas    "        },
                { @"118", "Devolução da Compensação      "        },
                { @"119", "Devolução de Cheque Depositado" },
                { @"120", "DOC Enviado                   "                },
                { @"121", "Antecipação a Fornecedores    "        },
                { @"122", "OC/AEROPS                     "                },
                { @"201", "Depósitos                 "                    },
                { @"202", "Líquido de Cobrança       "            },
                { @"203", "Devolução de Cheques      "            },
                { @"204", "Estornos                  "                    },
                { @"205", "Lançamento Avisado        "            },
                { @"206", "Resgate de Aplicação      "            },
                { @"207", "Empréstimo/Financiamento  " },
                { @"208", "Câmbio                    "                        },
                { @"209", "DOC Recebido              "                    },
                { @"210", "Ações                     "                        },
                { @"211", "Dividendos                "                    },
                { @"212", "Seguro                    "                        },
                { @"213", "Transferência entre Contas" },
                { @"214", "Depósitos Especiais       "            },
                { @"216", "OCT                       "                        },
                { @"225", "Devolução da Compensação  "        },
            };

            // Nothing here keeps a reference to the dictionary; the caller owns it.
            return dicCategoriasLayoutCem240ItauExtrato;
        }

        /// <summary>
        /// Returns a fresh code-to-situation table whose values are the integer forms of
        /// ExtratoTipoDebitoCreditoEnum members. The hundreds digit decides the side, so the same
        /// description can sit on both sides under different codes: 104 Lançamento Avisado is a
        /// debit while 205 Lançamento Avisado is a credit.
        /// </summary>
        public Dictionary<string, int> ObterSituacaoDasCategorias()
        {
            // Lists exactly the keys of ObterCategorias. A code added to only one of the two
            // tables would be labelled but not signed, or signed but not labelled.
            var dicSituacaoLayoutCem240ItauExtrato = new Dictionary<string, int>
            {
                { @"000", ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>()               },
                { @"101", ExtratoTipoDebitoCreditoEnum.Debito.To<int>()                     },
                { @"102", ExtratoTipoDebitoCreditoEnum.Debito.To<int>()                     },
                { @"103", ExtratoTipoDebitoCreditoEnum.Debito.To<int>()                     },
                { @"104", ExtratoTipoDebitoCreditoEnum.Debito.To<int>()                     },
                { @"105", ExtratoTipoDebitoCreditoEnum.Debito.To<int>()                     },
                { @"106", ExtratoTipoDebitoCreditoEnum.Debito.To<int>()                     },
                { @"107", ExtratoTipoDebitoCreditoEnum.Debito.To<int>()                     },
                { @"108", ExtratoTipoDebitoCreditoEnum.Debito.To<int>()                     },
                { @"109", ExtratoTipoDebitoCreditoEnum.Debito.To<int>()                     },
                { @"110", ExtratoTipoDebitoCreditoEnum.Debito.To<int>()                     },
                { @"111", ExtratoTipoDebitoCreditoEnum.Debito.To<int>()                     },
                { @"112", ExtratoTipoDebitoCreditoEnum.Debito.To<int>()                     },
                { @"113", ExtratoTipoDebitoCreditoEnum.Debito.To<int>()                     },
                { @"114", ExtratoTipoDebitoCreditoEnum.Debito.To<int>()                     },
                { @"115", ExtratoTipoDebitoCreditoEnum.Debito.To<int>()                     },
                { @"116", ExtratoTipoDebitoCreditoEnum.Debito.To<int>()                     },
                { @"117", ExtratoTipoDebitoCreditoEnum.Debito.To<int>()                     },
                { @"118", ExtratoTipoDebitoCreditoEnum.Debito.To<int>()                     },
                { @"119", ExtratoTipoDebitoCreditoEnum.Debito.To<int>()                     },
                { @"120", ExtratoTipoDebitoCreditoEnum.Debito.To<int>()                     },
                { @"121", ExtratoTipoDebitoCreditoEnum.Debito.To<int>()                     },
                { @"122", ExtratoTipoDebitoCreditoEnum.Debito.To<int>()                     },
                { @"201", ExtratoTipoDebitoCreditoEnum.Credito.To<int>()                    },
                { @"202", ExtratoTipoDebitoCreditoEnum.Credito.To<int>()                    },
                { @"203", ExtratoTipoDebitoCreditoEnum.Credito.To<int>()                    },
                { @"204", ExtratoTipoDebitoCreditoEnum.Credito.To<int>()                    },
                { @"205", ExtratoTipoDebitoCreditoEnum.Credito.To<int>()                    },
                { @"206", ExtratoTipoDebitoCreditoEnum.Credito.To<int>()                    },
                { @"207", ExtratoTipoDebitoCreditoEnum.Credito.To<int>()                    },
                { @"208", ExtratoTipoDebitoCreditoEnum.Credito.To<int>()                    },
                { @"209", ExtratoTipoDebitoCreditoEnum.Credito.To<int>()                    },
                { @"210", ExtratoTipoDebitoCreditoEnum.Credito.To<int>()                    },
                { @"211", ExtratoTipoDebitoCreditoEnum.Credito.To<int>()                    },
                { @"212", ExtratoTipoDebitoCreditoEnum.Credito.To<int>()                    },
                { @"213", ExtratoTipoDebitoCreditoEnum.Credito.To<int>()                    },
                { @"214", ExtratoTipoDebitoCreditoEnum.Credito.To<int>()                    },
                { @"216", ExtratoTipoDebitoCreditoEnum.Credito.To<int>()                    },
                { @"225", ExtratoTipoDebitoCreditoEnum.Credito.To<int>()                    },
            };

            return dicSituacaoLayoutCem240ItauExtrato;
        }
    }

}
