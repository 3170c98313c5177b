/*
 * Supplies fixed test data for cobrança files: names, types, dates and small byte contents for two
 * remessa files and one retorno file, plus two generated PFX certificate files. ObterArquivo
 * builds a domain object whose omitted date and content fall back to remessa A's values. The
 * insertion helpers turn files into dictionaries keyed by the table's column names rather than by
 * property names. The two certificate rows differ only in their name and in the password their
 * content is exported with.
 */
using MeldeVel.Dominio.CobrancaBancaria.Arquivos;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.Arquivos;

public static class DadosDeArquivoCobrancaParaTeste
{
  public const string NomeArquivoRemessaA = "remessa-a.txt";
  public const string NomeArquivoRemessaB = "remessa-b.txt";
  public const string NomeArquivoRetorno = "retorno.txt";
  public const string TipoArquivoTxt = ".txt";
  public const string NomeArquivoCertificadoSemSenha = "certificado-sem-senha.pfx";
  public const string NomeArquivoCertificadoComSenha = "certificado-com-senha.pfx";
  public const string TipoArquivoPfx = ".pfx";
  public const string SenhaDoCertificadoDeTeste = "senha-teste";
  public static readonly DateTime DataArquivoRemessaA = new(2026, 8, 12);
  public static readonly DateTime DataArquivoRemessaB = new(2026, 8, 13);
  public static readonly DateTime DataArquivoRetorno = new(2026, 8, 14);
  /// <summary>
  /// The three contents are distinct, so tests that compare bytes can tell the files apart.
  /// </summary>
  public static readonly byte[] ConteudoArquivoRemessaA = [1, 2, 3];
  public static readonly byte[] ConteudoArquivoRemessaB = [4, 5, 6];
  public static readonly byte[] ConteudoArquivoRetorno = [7, 8, 9];
  public static readonly DateTime DataArquivoDeCertificado = new(2026, 8, 21);
  public static ArquivoCobranca ObterArquivo(
    string nome = NomeArquivoRemessaA,
    DateTime? data = null,
    string tipo = TipoArquivoTxt,
    byte[]? conteudo = null
  )
  {
    return new ArquivoCobranca
    {
      Nome = nome,
      Data = data ?? DataArquivoRemessaA,
      Tipo = tipo,
      Conteudo = conteudo ?? ConteudoArquivoRemessaA
    };
  }

  /// <summary>
  /// Maps Nome, Data, Tipo and Conteudo to the FileName, FileDate, FileType and File columns. These
  /// keys are literal strings, so renaming a property does not change them.
  /// </summary>
  public static Dictionary<string, object> ObterArquivoParaInsercao(
    string nome = NomeArquivoRemessaA,
    DateTime? data = null,
    string tipo = TipoArquivoTxt,
    byte[]? conteudo = null
  )
  {
    var arquivo = ObterArquivo(nome, data, tipo, conteudo);
    return new()
    {
      ["FileName"] = arquivo.Nome,
      ["FileDate"] = arquivo.Data,
      ["FileType"] = arquivo.Tipo,
      ["File"] = arquivo.Conteudo
    };
  }

  public static List<Dictionary<string, object>> ObterArquivosParaTeste()
  {
    return
    [
      ObterArquivoParaInsercao(NomeArquivoRemessaA, DataArquivoRemessaA, TipoArquivoTxt, ConteudoArquivoRemessaA),
      ObterArquivoParaInsercao(NomeArquivoRemessaB, DataArquivoRemessaB, TipoArquivoTxt, ConteudoArquivoRemessaB),
      ObterArquivoParaInsercao(NomeArquivoRetorno, DataArquivoRetorno, TipoArquivoTxt, ConteudoArquivoRetorno)
    ];
  }

  /// <summary>
  /// Both entries share the certificate date and the .pfx type. The first is exported with
  /// string.Empty as its password and the second with SenhaDoCertificadoDeTeste.
  /// </summary>
  public static List<Dictionary<string, object>> ObterArquivosDeCertificadoParaTeste()
  {
    return
    [
      new()
      {
        ["FileName"] = NomeArquivoCertificadoSemSenha,
        ["FileDate"] = DataArquivoDeCertificado,
        ["FileType"] = TipoArquivoPfx,
        ["File"] = ObterConteudoDoCertificado(string.Empty)
      },
      new()
      {
        ["FileName"] = NomeArquivoCertificadoComSenha,
        ["FileDate"] = DataArquivoDeCertificado,
        ["FileType"] = TipoArquivoPfx,
        ["File"] = ObterConteudoDoCertificado(SenhaDoCertificadoDeTeste)
      }
    ];
  }

  private static byte[] ObterConteudoDoCertificado(string senha)
  {
    // Each call creates a new 2048-bit RSA key and a self-signed certificate valid from one day
    // before now until one year after, so the bytes differ between calls.
    using var rsa = System.Security.Cryptography.RSA.Create(2048);
    var requisicao = new System.Security.Cryptography.X509Certificates.CertificateRequest(
      "CN=Teste TortaRia",
      rsa,
      System.Security.Cryptography.HashAlgorithmName.SHA256,
      System.Security.Cryptography.RSASignaturePadding.Pkcs1
    );

    using var certificado = requisicao.CreateSelfSigned(
      DateTimeOffset.Now.AddDays(-1),
      DateTimeOffset.Now.AddYears(1)
    );

    // A PFX export of a certificate created by CreateSelfSigned carries its private key, protected
    // by the given password.
    return certificado.Export(System.Security.Cryptography.X509Certificates.X509ContentType.Pfx, senha);
  }
}
