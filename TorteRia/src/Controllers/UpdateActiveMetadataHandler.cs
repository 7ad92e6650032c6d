/*
 * Callback signature that passes the active metadata as an untyped ArrayList.
 */
using System.Collections;

namespace TorteRia.Controllers
{
    public delegate void UpdateActiveMetadataHandler(ArrayList activeMetadata);
}
