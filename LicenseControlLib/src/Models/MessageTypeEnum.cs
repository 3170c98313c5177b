/*
 * Message kinds; None is -1, so default(MessageTypeEnum) matches no member.
 */
namespace LicenseControlLib.Models;

public enum MessageTypeEnum
{
    None = -1,
    Warning = 1,
    Error = 2,
    Success = 3
}
