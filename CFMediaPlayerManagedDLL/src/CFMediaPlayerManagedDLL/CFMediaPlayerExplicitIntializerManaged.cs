using System;

namespace CFMediaPlayerManagedDLL;

public class CFMediaPlayerExplicitIntializerManaged
{
   public CFMediaPlayerExplicitIntializerManaged()
   {

   }
}
