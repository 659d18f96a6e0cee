/*
 * Event kinds NOTIMPL (0), CAPTURE (1) and SHOP (2).
 */
namespace President.Models
{
    public enum EventType
    {
        NOTIMPL,
        CAPTURE,
        SHOP
    }
}
