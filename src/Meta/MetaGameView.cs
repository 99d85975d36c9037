/*
 * Builds the lobby scene. Initialize creates a container for world views, spawns the first world,
 * and starts ambient sound and one of two lobby music tracks, each set silent and then faded.
 * SwitchWorld hides the current world view, destroys everything in the container and spawns the
 * new world. Every world view is given this view's pathfinding grid, pet, deny icon and configured
 * world size.
 */
using System;
using UnityEngine;
using Zenject;

namespace ObroMex.Meta
{
	public class MetaGameView : View
	{
		const string AmbientSoundId = "ambient";
		const string LobbyMusicSoundId = "lobby_music{0}";
		const string BoughtSoundId = "buy_any_item";

		[Inject]
		IAudioPlayer _audioPlayer;
		[Inject]
		MetaGameSettings _metaGameSettings;
		[Inject]
		WorldView.Factory _worldViewFactory;
		[SerializeField]
		AstarPath _accessGrid;
		[SerializeField]
		PetView _pet;
		[SerializeField]
		SpriteRenderer _denyIcon;

		Transform _worldsContainer;
		WorldView _currentWorldView;

		public void Initialize(World world)
		{
			_worldsContainer = new GameObject("WorldsContainer").transform;
			// Passing false keeps the container's local transform relative to this view and does
			// not preserve its world position.
			_worldsContainer.SetParent(transform, false);

			_currentWorldView = SpawnWorld(world);
			
			// background sounds
			var ambientSoundId = _audioPlayer.Play(AmbientSoundId, true);
			_audioPlayer.SetVolume(ambientSoundId, 0.0f);
			_audioPlayer.Fade(ambientSoundId, 1.0f, 5.0f);
			var musicSoundId = _audioPlayer.PlayMusic(
				String.Format(LobbyMusicSoundId, UnityEngine.Random.Range(1, 3)),
				looped: true
			);
			_audioPlayer.SetVolume(musicSoundId, 0.0f);
			_audioPlayer.Fade(musicSoundId, 1.0f, 5.0f);
		}

		public void SwitchWorld(World world)
		{
			if (_currentWorldView != null) {
				_currentWorldView.Hide();
			}

			// Unity defers Destroy to the end of the frame, so the old children still exist while
			// the new world is spawned.
			foreach (Transform child in _worldsContainer) {
				Destroy(child.gameObject);
			}

			_currentWorldView = SpawnWorld(world);
		}

		public void ItemBought()
		{
			_audioPlayer.Play(BoughtSoundId, false);
		}

		WorldView SpawnWorld(World world)
		{
			var worldView = _worldViewFactory.Create(world);
			worldView.transform.SetParent(_worldsContainer, false);
			worldView.Initialize(world, _accessGrid, _pet, _denyIcon, _metaGameSettings.WorldSize);

			return worldView;
		}
	}
}
