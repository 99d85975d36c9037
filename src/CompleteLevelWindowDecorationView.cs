/*
 * Shows one decoration's picture: Initialize takes the sprite whose name is the decoration's Sid
 * converted from camel case to snake case, then resizes the image to that sprite's native size.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using NGettext;
using DG.Tweening;
using ObroMex.Meta;
using UnityEngine.U2D;

namespace ObroMex
{
    public class CompleteLevelWindowDecorationView : MonoBehaviour
    {                
        [SerializeField] private Image _decorationImage;
		[SerializeField] private SpriteAtlas _spriteAtlas;

        public void Initialize(DecorationPrototype decoration)
        {
			_decorationImage.sprite = _spriteAtlas.GetSprite(decoration.Sid.CamelCaseToSnakeCase());
			_decorationImage.SetNativeSize();
        }
    }
}
