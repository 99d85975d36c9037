/*
 * Shows a plague factory as a static sprite one layer above the plague layer. It registers with
 * the shared CommonPlagueView on Initialize and unregisters on Dispose. Touch plays a click sound.
 */
using Zenject;

using UnityEngine;

namespace ObroMex.Match3
{
	public class PlagueFactoryView : BaseElementView
	{

		private const string ClickSoundId = "plague_click";

		[Inject] private IAudioPlayer _audioPlayer;
		[Inject] private CommonPlagueView _commonPlagueView;
		
		[SerializeField] private SpriteRenderer _renderer;

		public override float Alpha
		{
			get => _renderer.color.a;
			set
			{
				// Color is a struct, so a copy is changed and assigned back. Only its alpha
				// changes.
				var color = _renderer.color;
				color.a = value;
				_renderer.color = color;
			}
		}

		public override int Layer
		{
			get => _renderer.sortingOrder;
			set => _renderer.sortingOrder = value;
		}

		public void Initialize(PlagueFactory element)
		{
			// This uses the same layer as PlagueView, one above Plague.
			Layer = FieldViewUtils.Layers.Plague + 1;

			_commonPlagueView.Register(this);

		}
		public override void Touch()
		{
			_audioPlayer.Play(ClickSoundId, false);
		}

		public override void Dispose()
		{
			// The view unregisters before the base dispose, so the shared view stops tracking it
			// first.
			_commonPlagueView.Unregister(this);

			base.Dispose();
		}

		public new class Factory : PlaceholderFactory<PlagueFactoryView>
		{

		}
	}
}
