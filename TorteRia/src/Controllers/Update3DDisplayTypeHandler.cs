/*
 * Callback signature that passes one int, the new 3D display type selection.
 */
namespace TorteRia.Controllers
{
    public delegate void Update3DDisplayTypeHandler(int newSelection);
}
