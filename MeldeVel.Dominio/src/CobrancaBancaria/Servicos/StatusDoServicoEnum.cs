namespace MeldeVel.Dominio.CobrancaBancaria.Servicos
{
    /// <summary>
    /// Where the service stands with a slip, a DANFE or an XML of a document, stored as its number
    /// in the document's user fields (U_BoeServiceStatus, U_DanfeServiceStatus, U_XmlServiceStatus).
    /// 0 to 4 are the numbers of the old service's StatusGenericServiceEnum (None, Pending, Send
    /// "send e-mail, print" still to do, Error, NotGenerate); a sent document (Sent) is distinct
    /// from one queued to be sent.
    /// </summary>
    public enum StatusDoServicoEnum
    {
        NaoInformado = 0,
        Pendente = 1,
        FilaEnvio = 2,
        Erro = 3,
        NaoGera = 4,
        Enviado = 5,
        FilaTratamento = 6,
        Processando = 7,
        SalvarNoDisco = 8,
        SalvarNoDiscoEBase64 = 9,
        NaoDisponivel = 10
    }
}
