/*
 * Keeps a single background music source alive across scene loads. It applies the model's
 * MuteMusicFocus flag to that source and starts playback when the source is unmuted and idle. The
 * flag is applied at start, on each change event, and again after a chain of 1, 5 and 10-second
 * waits.
 */
using org.ElvoMex.Core;
using org.ElvoMex.Core.Path;
using UnityEngine;

namespace SolreTec.Common.Tools
{
    public class BgSound : MonoBehaviourTool
    {
        [SerializeField]private AudioSource _bgAudioSource;
		private static BgSound _instance;

		public BgSound()
		{
			AddAwake(AwakeThis);
		    AddStart(StartThis);
		    AddDestroy(OnDestroyThis);
		}

		private void AwakeThis()
		{
			// The first instance wins and survives scene changes; any later copy destroys its own
			// GameObject.
			if (_instance == null)
			{
				_instance = this;
				DontDestroyOnLoad(gameObject);
			}
			else
				Destroy(gameObject);
		}
		
		private void StartThis()
		{
		    // With no source assigned, nothing is bound, so the handlers never run against a
		    // missing source.
		    if (_bgAudioSource != null)
		    {
		        GlobalModel.EventManager.Bind("OnMuteMusicFocusChanged", OnMuteMusicFocusChanged);
		        OnMuteMusicFocusChanged();

		        Path = CPath.Create()
					.Wait(1f).Action(OnMuteMusicFocusChanged)
					.Wait(5f).Action(OnMuteMusicFocusChanged)
					.Wait(10f).Action(OnMuteMusicFocusChanged);
		    }
		}

		private void OnMuteMusicFocusChanged()
		{
			var muteMusic = GlobalModel.GetBool("MuteMusicFocus", false);
			_bgAudioSource.mute = muteMusic;
		    PlayWithDelay();
		}

		private void PlayWithDelay()
		{
		    if (!_bgAudioSource.mute && !_bgAudioSource.isPlaying)
		    {
		        _bgAudioSource.PlayDelayed(0.1f);
		    }
		}
		
		private void OnDestroyThis()
		{
			// Only the surviving instance unbinds, because it is the one that bound the event.
			if (_instance == this)
			{
			    _instance = null;
				GlobalModel.EventManager.UnBind("OnMuteMusicFocusChanged", OnMuteMusicFocusChanged);
			}
		}
    }
}
