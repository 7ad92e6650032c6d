/*
 * Callback signature that passes one int, the new demosaic type selection.
 */
namespace TorteRia.Controllers
{
    public delegate void UpdateDemosaicTypeHandler(int newSelection);
}
