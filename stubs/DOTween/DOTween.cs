// Stand-in for DOTween: tweens that run on the engine's frame loop on scaled time (delay, ease, relative, id, target, OnComplete, Kill).
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<T>();
	public delegate void DOSetter<T>(T pNewValue);
}

namespace DG.Tweening.Plugins { }
namespace DG.Tweening.Plugins.Options { }

namespace DG.Tweening
{
	public delegate void TweenCallback();

	// Same order (and so the same numbers) as DOTween's enum, up to the bounce eases.
	public enum Ease
	{
		Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
		InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
		InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
		InBounce, OutBounce, InOutBounce
	}

	public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

	/// <summary>
	/// DOTween's loops, sequences, update types and callbacks other than OnComplete have no
	/// counterpart in this stub, so each tween plays once and then ends.
	/// </summary>
	public abstract class Tween
	{
		internal object id;
		internal object target;
		internal float delay, duration, elapsed;
		/// <summary>
		/// The default is fixed here. DOTween takes it from DOTween.defaultEaseType, which starts
		/// as OutQuad.
		/// </summary>
		internal Ease ease = Ease.OutQuad;
		internal bool relative, started, paused, killed;
		internal TweenCallback onComplete;
		internal Func<bool, Action<float>> setup;	// captures the start values (relative or not), returns the setter of eased progress
		Action<float> apply;

		// Advances by dt seconds; returns true when the tween has just finished.
		internal bool Advance(float dt)
		{
			elapsed += dt;
			if (elapsed < delay)
				return false;
			if (!started)
				Start();
			float pos = elapsed - delay;
			if (duration <= 0f || pos >= duration)
			{
				apply(1f);
				return true;
			}
			apply(Easing.Evaluate(ease, pos / duration));
			return false;
		}

		void Start()
		{
			started = true;
			apply = setup(relative);
		}

		// Ends the tween and runs its OnComplete.
		internal void Finish()
		{
			killed = true;
			DOTween.tweens.Remove(this);
			onComplete?.Invoke();
		}

		public void Kill(bool complete = false)
		{
			if (killed)
				return;
			if (complete)
			{
				if (!started)
					Start();
				apply(1f);
				Finish();
				return;
			}
			killed = true;
			DOTween.tweens.Remove(this);
		}

		public void Pause()
		{
			paused = true;
		}

		public void Play()
		{
			paused = false;
		}
	}

	public class Tweener : Tween
	{
	}

	public static class DOTween
	{
		internal static readonly List<Tween> tweens = new List<Tween>();

		static DOTween()
		{
			Engine.TweenUpdate += Update;
			Engine.OnReset += () =>
			{
				foreach (Tween t in tweens)
					t.killed = true;
				tweens.Clear();
			};
		}

		static void Update()
		{
			float dt = Time.deltaTime;
			foreach (Tween t in tweens.ToArray())
			{
				if (t.killed)
					continue;
				if (t.target is UnityEngine.Object o && o == null)
				{
					t.Kill();
					continue;
				}
				if (t.paused)
					continue;
				try
				{
					if (t.Advance(dt))
						t.Finish();
				}
				catch (Exception e)
				{
					// As DOTween's safe mode: a failing tween is killed and reported, the others go on.
					t.Kill();
					Engine.Exceptions.Add(e);
					Debug.LogWarning("DOTween: a tween failed and was killed: " + e);
				}
			}
		}

		internal static Tweener Add<T>(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
		{
			Tweener t = new Tweener();
			t.target = target;
			t.duration = duration;
			t.setup = rel =>
			{
				T a = getter();
				T b = rel ? add(a, endValue) : endValue;
				return p => setter(lerp(a, b, p));
			};
			tweens.Add(t);
			return t;
		}

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return Add(null, getter, setter, endValue, duration, Mathf.LerpUnclamped, (a, b) => a + b);
		}

		public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			return Add(null, getter, setter, endValue, duration, Vector3.LerpUnclamped, (a, b) => a + b);
		}

		public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
		{
			return Add(null, getter, setter, endValue, duration, (a, b, p) => a + (b - a) * p, (a, b) => a + b);
		}

		// A rotation tweened through euler angles toward endValue by the shortest way.
		public static Tweener To(DOGetter<Quaternion> getter, DOSetter<Quaternion> setter, Vector3 endValue, float duration)
		{
			return Rotate(null, () => getter().eulerAngles, v => setter(Quaternion.Euler(v)), endValue, duration, RotateMode.Fast);
		}

		// Tweens only the alpha; the colour's other channels stay as they were at the start.
		public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
		{
			return Add(null, getter, setter, new Color(0f, 0f, 0f, endValue), duration,
				(a, b, p) => new Color(a.r, a.g, a.b, Mathf.LerpUnclamped(a.a, b.a, p)), (a, b) => new Color(0f, 0f, 0f, a.a + b.a));
		}

		internal static Tweener Rotate(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, RotateMode mode)
		{
			Tweener t = Add(target, getter, setter, endValue, duration, Vector3.LerpUnclamped, (a, b) => a + b);
			t.setup = rel =>
			{
				Vector3 a = getter();
				// WorldAxisAdd and LocalAxisAdd only add endValue to the euler angles, the same as
				// a relative tween. DOTween instead rotates about the world or local axes, as
				// Transform.Rotate does.
				Vector3 b = rel || mode == RotateMode.WorldAxisAdd || mode == RotateMode.LocalAxisAdd ? a + endValue : endValue;
				if (mode == RotateMode.Fast && !rel)
					b = new Vector3(a.x + Wrap(b.x - a.x), a.y + Wrap(b.y - a.y), a.z + Wrap(b.z - a.z));
				return p => setter(Vector3.LerpUnclamped(a, b, p));
			};
			return t;
		}

		static float Wrap(float angle)
		{
			angle %= 360f;
			if (angle > 180f)
				angle -= 360f;
			else if (angle < -180f)
				angle += 360f;
			return angle;
		}

		public static List<Tween> TweensById(object id, bool playingOnly = false)
		{
			return Find(t => Equals(t.id, id), playingOnly);
		}

		public static List<Tween> TweensByTarget(object target, bool playingOnly = false)
		{
			return Find(t => Equals(t.target, target), playingOnly);
		}

		// Null when no tween matches, as DOTween answers.
		static List<Tween> Find(Predicate<Tween> match, bool playingOnly)
		{
			List<Tween> found = tweens.FindAll(t => !t.killed && match(t) && !(playingOnly && t.paused));
			return found.Count > 0 ? found : null;
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.ease = ease;
			return t;
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			t.delay = delay;
			return t;
		}

		public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
		{
			t.relative = isRelative;
			return t;
		}

		public static T SetId<T>(this T t, object id) where T : Tween
		{
			t.id = id;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}
	}

	public static class ShortcutExtensions
	{
		/// <summary>
		/// In this method and in DOLocalMove, DOLocalMoveX and DOLocalMoveY, snapping is ignored.
		/// When it is true, DOTween rounds the tweened values to whole numbers.
		/// </summary>
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return DOTween.Add(target, () => target.position, v => target.position = v, endValue, duration, Vector3.LerpUnclamped, (a, b) => a + b);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return DOTween.Add(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, Vector3.LerpUnclamped, (a, b) => a + b);
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Axis(target, () => target.localPosition, v => target.localPosition = v, 0, endValue, duration);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Axis(target, () => target.localPosition, v => target.localPosition = v, 1, endValue, duration);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return DOTween.Add(target, () => target.localScale, v => target.localScale = v, endValue, duration, Vector3.LerpUnclamped, (a, b) => a + b);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DOScaleX(this Transform target, float endValue, float duration)
		{
			return Axis(target, () => target.localScale, v => target.localScale = v, 0, endValue, duration);
		}

		public static Tweener DOScaleY(this Transform target, float endValue, float duration)
		{
			return Axis(target, () => target.localScale, v => target.localScale = v, 1, endValue, duration);
		}

		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return DOTween.Rotate(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, mode);
		}

		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return DOTween.Rotate(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, mode);
		}

		// vibrato random offsets (within strength, fading out) spread over the duration, back to the start at the end.
		public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f)
		{
			Tweener t = DOTween.Add(target, () => target.localPosition, v => target.localPosition = v, Vector3.zero, duration, Vector3.LerpUnclamped, (a, b) => a + b);
			int count = Math.Max(1, vibrato);
			t.ease = Ease.Linear;
			t.setup = rel =>
			{
				Vector3 start = target.localPosition;
				Vector3[] points = new Vector3[count + 1];
				points[0] = start;
				points[count] = start;
				for (int i = 1; i < count; i++)
				{
					// randomness is ignored: each point is an independent offset in a cube whose
					// half-side s falls linearly from strength. DOTween instead turns each step's
					// direction by up to randomness degrees. Example with vibrato 10: the offset
					// bound for point 3 is 0.7 × strength. Progress 0.35 gives f 3.5, so the
					// position sits halfway between points 3 and 4. Progress 1 gives f 10, i is
					// capped at 9 and the lerp factor is 1, so the position ends on points[10],
					// the start.
					float s = strength * (1f - (float)i / count);
					points[i] = start + (new Vector3(UnityEngine.Random.Range(-s, s), UnityEngine.Random.Range(-s, s), UnityEngine.Random.Range(-s, s)));
				}
				return p =>
				{
					float f = Mathf.Clamp01(p) * count;
					int i = Math.Min((int)f, count - 1);
					target.localPosition = Vector3.LerpUnclamped(points[i], points[i + 1], f - i);
				};
			};
			return t;
		}

		// Tweens one component (0 = x, 1 = y) of a Vector3 property.
		static Tweener Axis(Transform target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, int axis, float endValue, float duration)
		{
			return DOTween.Add(target, () => axis == 0 ? getter().x : getter().y, f =>
			{
				Vector3 v = getter();
				if (axis == 0)
					v.x = f;
				else
					v.y = f;
				setter(v);
			}, endValue, duration, Mathf.LerpUnclamped, (a, b) => a + b);
		}
	}

	// The standard easing curves over progress p in [0, 1].
	static class Easing
	{
		const float Back = 1.70158f;
		const float PI = MathF.PI;

		public static float Evaluate(Ease ease, float p)
		{
			switch (ease)
			{
				case Ease.Linear: return p;
				case Ease.InSine: return 1f - MathF.Cos(p * PI / 2f);
				case Ease.OutSine: return MathF.Sin(p * PI / 2f);
				case Ease.InOutSine: return -(MathF.Cos(PI * p) - 1f) / 2f;
				case Ease.InQuad: return In(p, 2);
				case Ease.InOutQuad: return InOut(p, 2);
				case Ease.InCubic: return In(p, 3);
				case Ease.OutCubic: return Out(p, 3);
				case Ease.InOutCubic: return InOut(p, 3);
				case Ease.InQuart: return In(p, 4);
				case Ease.OutQuart: return Out(p, 4);
				case Ease.InOutQuart: return InOut(p, 4);
				case Ease.InQuint: return In(p, 5);
				case Ease.OutQuint: return Out(p, 5);
				case Ease.InOutQuint: return InOut(p, 5);
				case Ease.InExpo: return p <= 0f ? 0f : MathF.Pow(2f, 10f * p - 10f);
				case Ease.OutExpo: return p >= 1f ? 1f : 1f - MathF.Pow(2f, -10f * p);
				case Ease.InOutExpo:
					if (p <= 0f || p >= 1f)
						return p <= 0f ? 0f : 1f;
					return p < 0.5f ? MathF.Pow(2f, 20f * p - 10f) / 2f : (2f - MathF.Pow(2f, -20f * p + 10f)) / 2f;
				case Ease.InCirc: return 1f - MathF.Sqrt(1f - p * p);
				case Ease.OutCirc: return MathF.Sqrt(1f - (p - 1f) * (p - 1f));
				case Ease.InOutCirc:
					return p < 0.5f ? (1f - MathF.Sqrt(1f - 4f * p * p)) / 2f : (MathF.Sqrt(1f - (2f - 2f * p) * (2f - 2f * p)) + 1f) / 2f;
				case Ease.InElastic:
					if (p <= 0f || p >= 1f)
						return p <= 0f ? 0f : 1f;
					return -MathF.Pow(2f, 10f * p - 10f) * MathF.Sin((10f * p - 10.75f) * 2f * PI / 3f);
				case Ease.OutElastic:
					if (p <= 0f || p >= 1f)
						return p <= 0f ? 0f : 1f;
					return MathF.Pow(2f, -10f * p) * MathF.Sin((10f * p - 0.75f) * 2f * PI / 3f) + 1f;
				case Ease.InOutElastic:
					if (p <= 0f || p >= 1f)
						return p <= 0f ? 0f : 1f;
					float e = MathF.Sin((20f * p - 11.125f) * 2f * PI / 4.5f);
					return p < 0.5f ? -MathF.Pow(2f, 20f * p - 10f) * e / 2f : MathF.Pow(2f, -20f * p + 10f) * e / 2f + 1f;
				case Ease.InBack: return (Back + 1f) * p * p * p - Back * p * p;
				case Ease.OutBack: return 1f + (Back + 1f) * MathF.Pow(p - 1f, 3f) + Back * (p - 1f) * (p - 1f);
				case Ease.InOutBack:
					float c = Back * 1.525f;
					return p < 0.5f
						? 4f * p * p * ((c + 1f) * 2f * p - c) / 2f
						: ((2f * p - 2f) * (2f * p - 2f) * ((c + 1f) * (2f * p - 2f) + c) + 2f) / 2f;
				case Ease.InBounce: return 1f - OutBounce(1f - p);
				case Ease.OutBounce: return OutBounce(p);
				case Ease.InOutBounce: return p < 0.5f ? (1f - OutBounce(1f - 2f * p)) / 2f : (1f + OutBounce(2f * p - 1f)) / 2f;
				default: return Out(p, 2);	// OutQuad, DOTween's default (Unset too)
			}
		}

		static float In(float p, int n)
		{
			return MathF.Pow(p, n);
		}

		static float Out(float p, int n)
		{
			return 1f - MathF.Pow(1f - p, n);
		}

		static float InOut(float p, int n)
		{
			return p < 0.5f ? MathF.Pow(2f, n - 1) * MathF.Pow(p, n) : 1f - MathF.Pow(2f - 2f * p, n) / 2f;
		}

		static float OutBounce(float p)
		{
			const float n = 7.5625f, d = 2.75f;
			if (p < 1f / d)
				return n * p * p;
			if (p < 2f / d)
				return n * (p -= 1.5f / d) * p + 0.75f;
			if (p < 2.5f / d)
				return n * (p -= 2.25f / d) * p + 0.9375f;
			return n * (p -= 2.625f / d) * p + 0.984375f;
		}
	}
}
