/*
 * Lists the command kinds that the client and the server exchange. The members have no explicit
 * values, so each one is numbered by its position, from 0 (IsNameExists) to 28 (TiempoLimite).
 * Command.Write sends that number, so inserting or reordering members changes what both sides
 * read.
 */
namespace Milatix.CommandClient
{
    /// <summary>
    /// The commands that the client and the café's server exchange.
    /// </summary>
    public enum CommandType
    {
        IsNameExists,
        FreeCommand,
        SendClientList,
        USER,
        Message,
        PRINTER,
        CERRAR_APLICACIONES,
        identificar,
        PCRestart,
        PCShutDown,
        PCRestartWithTimer,
        PCLogOFF,
        PCLogOFFWithTimer,
        PCShutDownWithTimer,
        ClientLoginInform,
        ClientLogOffInform,
        confirmarAuten,
        falsonombre,
        cifrado,
        ConexionRefusadaPorCampo,
        Sesion,
        GranTotal,
        TotalProductos,
        TotalFotocopias,
        TotalImpresiones,
        TiempoActual,
        FaltaCobrar,
        Limitada,
        TiempoLimite
    }
}
