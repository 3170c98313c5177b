namespace MeldeVel.Infra.Tipos.Log
{
    /// <summary>
    /// The logger that a class of the add-on is given (one per class, or one per scope through the
    /// container); no caller writes through it yet.
    /// </summary>
    public interface ILog
    {
    }
}
