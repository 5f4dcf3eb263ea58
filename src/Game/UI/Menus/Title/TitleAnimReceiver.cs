/*
 * Plays the injected game logo clip at this object's position when OnPlaySFX is called, and does
 * nothing when the clip is missing.
 */
namespace Assets.Game.UI.Menus.Title
{
  using UnityEngine;
  using Zenject;
  using QuaneRio.Extensions;
  using Vexe.Runtime.Types;
  using Game.Players;
  using Game.Sounds;

  public class TitleAnimReceiver : BaseBehaviour
  {
    AudioClip gameLogoClip;

    [Inject]
    public void Construct(UIClipAssets clips)
    {
      gameLogoClip = clips.main_gameLogo;
    }

    public void OnPlaySFX()
    {
      if (gameLogoClip) {
        SFXServiceLocator.GetService().PlayUI(gameLogoClip, transform.position);
      }
    }
  }
}
