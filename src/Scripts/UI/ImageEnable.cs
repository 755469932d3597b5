/*
 * Blinks the Image on this GameObject by toggling its enabled flag.
 */
using UnityEngine.UI;

public class ImagEnable : EnableDisable<Image>
{
}
