/*
 * Data shapes for V41 error responses, filled by deserialization. They cover an overall error with
 * status, message and a field-error list, plus smaller token, content and detail error forms.
 */
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBradesco.ApiV20BP.Retornos;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBradesco.ApiV41.Retornos;

public class ErroBradescoApiV41
{
    public string status { get; set; }
    public string errorMessage { get; set; }
    public List<ErroRegistroBradesco20BC> errors { get; set; }
}

public class ErroRegistroBradescoV41
{
    public string field { get; set; }
    public string message { get; set; }
}

public class ErroTokenBradescoV41
{
    public string code { get; set; }
    public string message { get; set; }
}

public class ErroContentBradescoV41
{
    public string codMensagem { get; set; }
    public string mensagem { get; set; }
    private string auxCode { get; set; }
    private string auxmensagem { get; set; }

    /// <summary>
    /// code returns codMensagem when it is non-empty and otherwise whatever was written to code, so
    /// a body with either key yields a value; message works the same way with mensagem.
    /// </summary>
    public string code { get => !string.IsNullOrEmpty(this.codMensagem) ? this.codMensagem : this.auxCode; set => this.auxCode = value; }
    public string message { get => !string.IsNullOrEmpty(this.mensagem) ? this.mensagem : this.auxmensagem; set => this.auxmensagem = value; }
}

public class DetalhesErroTokenBradescoV41
{
    public string name { get; set; }
    public string value { get; set; }
}
