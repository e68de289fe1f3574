/*
 * Plays frame-by-frame sprite animations on SpriteRenderer and UI Image components from one
 * singleton. Each target component is the key for one AnimaData, held in one of two dictionaries.
 * PlayAnim creates that entry, or restarts, resumes or re-sprites an existing one. Update advances
 * every unfinished entry by Time.deltaTime, sprite renderers first, then images. AnimaData adds up
 * elapsed time, steps its frame index once a frame interval has passed and writes the current
 * sprite to the component it was built for. A finished entry stays in its dictionary until
 * StopAnim removes it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class AnimMgr : Singleton<AnimMgr>
{
    /// <summary>
    /// One AnimaData per SpriteRenderer. An entry lives from its first PlayAnim until StopAnim,
    /// whether or not it has finished.
    /// </summary>
    Dictionary<SpriteRenderer, AnimaData> animDic;
    /// <summary>
    /// The enumerator fields are reassigned on every tick and carry no state from one tick to the
    /// next.
    /// </summary>
    Dictionary<SpriteRenderer, AnimaData>.Enumerator animDicEnum;

    Dictionary<Image, AnimaData> imgAnimDic;
    Dictionary<Image, AnimaData>.Enumerator imgAnimDicEnum;


    void Awake()
    {
        animDic = new Dictionary<SpriteRenderer, AnimaData>();
        imgAnimDic = new Dictionary<Image, AnimaData>();
    }

    protected override void OnDestroy()
    {
        animDic.Clear();
        imgAnimDic.Clear();
        imgAnimDic = null;
        animDic = null;
        base.OnDestroy();
    }


    void UpdateSpriteRender()
    {
        // A copy is enumerated, so a finish callback may call StopAnim or PlayAnim for a new key
        // during the tick; a stopped entry is finished and skipped, a new one starts next tick.
        animDicEnum = new Dictionary<SpriteRenderer, AnimaData>(animDic).GetEnumerator();
        while (animDicEnum.MoveNext())
        {
            AnimaData ad = animDicEnum.Current.Value;
            if (!ad.IsFinish)
            {
                ad.UpdateAnim(Time.deltaTime);
            }
        }
    }


    void UpdateImageRender()
    {
        // Uses the same copy-then-enumerate pattern as UpdateSpriteRender, so image finish
        // callbacks may also stop or start animations during the tick.
        imgAnimDicEnum = new Dictionary<Image, AnimaData>(imgAnimDic).GetEnumerator();
        while (imgAnimDicEnum.MoveNext())
        {
            AnimaData ad = imgAnimDicEnum.Current.Value;
            if (!ad.IsFinish)
            {
                ad.UpdateAnim(Time.deltaTime);
            }
        }
    }

    /// <summary>
    /// Both dictionaries are advanced with the same deltaTime, sprite renderers before images.
    /// </summary>
    void Update()
    {
        UpdateSpriteRender();
        UpdateImageRender();
    }


    /// <summary>
    ///  spriteRender 精灵渲染器 spriteArray：精灵数组  animSpeed 动画速度 isCircle 是否循环播放 isRecover 是否重新赋值精灵数组 callBack播放完成回调
    /// </summary>
    public void PlayAnim(SpriteRenderer animRenderer, Sprite[] spriteArray, float animSpeed = 30, bool isCircle = false, bool isRecover = false, Action callBack = null)
    {
        // For an existing entry, animSpeed, isCircle and callBack are ignored; the entry keeps the
        // values it was created with.
        if (animDic.ContainsKey(animRenderer))
        {
            if (isRecover)
            {
                animDic[animRenderer].Recover(spriteArray);
            }
            // A paused entry resumes from its current frame. A finished one restarts from frame 0
            // through Reset. An unpaused, unfinished entry keeps running untouched.
            if (animDic[animRenderer].IsPause)
            {
                animDic[animRenderer].PlayAnim();
            }
            else
            {
                if (animDic[animRenderer].IsFinish)
                {
                    animDic[animRenderer].Reset();
                }
            }
        }
        else
        {
            // The callback is stored with the entry and fires on every finish, including finishes
            // after later Reset restarts.
            AnimaData ad = new AnimaData(animRenderer, spriteArray, animSpeed, isCircle,callBack);
            animDic.Add(animRenderer, ad);
        }
    }

    // Image Render

    /// <summary>
    ///   image 图片组件 spriteArray：精灵数组 animSpeed 动画速度 isCircle 是否循环播放 isRecover 是否重新赋值 callBack播放完成回调
    /// </summary>
    public void PlayAnim(Image image, Sprite[] spriteArray, float animSpeed = 30, bool isCircle = false, bool isRecover = false,Action callBack = null)
    {
        if (imgAnimDic.ContainsKey(image))
        {
            if (isRecover)
            {
                imgAnimDic[image].Recover(spriteArray);
            }
            if (imgAnimDic[image].IsPause)
            {
                imgAnimDic[image].PlayAnim();
            }
            else
            {
                // Unlike the SpriteRenderer overload, a repeat call on an image that is still
                // running logs a yellow warning.
                if (!imgAnimDic[image].IsFinish)
                {
                    Tools.Debug(GlobalEnum.DebugColor.Yellow, "还在播放中，重复播放动画：" + image.transform.name);
                }
                else
                {
                    imgAnimDic[image].Reset();
                }
            }
        }
        else
        {
            AnimaData ad = new AnimaData(image, spriteArray, animSpeed, isCircle,callBack);
            imgAnimDic.Add(image, ad);
        }
    }

    /// <summary>
    /// An unknown key is ignored silently here, whereas PauseAnim and StopAnim log an error.
    /// </summary>
    public void ChangeSpeed(SpriteRenderer animRenderer, int speed)
    {
        if (animDic.ContainsKey(animRenderer))
        {
            animDic[animRenderer].ChangeSpeed(speed);
        }
    }

    public void ChangeSpeed(Image image, int speed)
    {
        if (imgAnimDic.ContainsKey(image))
        {
            imgAnimDic[image].ChangeSpeed(speed);
        }
    }

    /// <summary>
    /// Pausing keeps the entry and its current frame; PlayAnim on the same key resumes it.
    /// </summary>
    public void PauseAnim(SpriteRenderer animRenderer)
    {
        if (animDic.ContainsKey(animRenderer))
        {
            animDic[animRenderer].PauseAnim();
        }
        else
        {
            Debug.LogError("animDic 不包含此key值：" + animRenderer.transform.name);
        }
    }

    public void PauseAnim(Image image)
    {
        if (imgAnimDic.ContainsKey(image))
        {
            imgAnimDic[image].PauseAnim();
        }
        else
        {
            Debug.LogError("animDic 不包含此key值：" + image.transform.name);
        }
    }

   
    /// <summary>
    /// Because the entry is removed, a later PlayAnim for this key builds a fresh AnimaData with
    /// that call's speed, loop flag and callback.
    /// </summary>
    public void StopAnim(SpriteRenderer animRenderer)
    {
        if (animDic.ContainsKey(animRenderer))
        {
            animDic[animRenderer].StopAnim();
            animDic.Remove(animRenderer);
        }
        else
        {
            Debug.LogError("animDic 不包含此key值：" + animRenderer.transform.name);
        }
    }

    public void StopAnim(Image image)
    {
        if (imgAnimDic.ContainsKey(image))
        {
            imgAnimDic[image].StopAnim();
            imgAnimDic.Remove(image);
        }
        else
        {
            Debug.LogError("animDic 不包含此key值：" + image.transform.name);
        }
    }

    //存储动画数据
    public class AnimaData
    {
        /// <summary>
        /// Seconds per frame, 1 / speed. For example, a speed of 30 gives about 0.0333 s.
        /// </summary>
        float animTimeInterval;//动画速度
        /// <summary>
        /// Time added up since the last frame step. The leftover after a step is kept, and it is
        /// set to zero when a non-looping run finishes.
        /// </summary>
        float timer;//动画片定时器
        Sprite[] spriteArray;//精灵数组
        int frameIndex;//当前帧
        int animLength;//动画长度
        bool isCircle;//是否循环

        float pausedTime;//动画暂停时间
        public float AnimSpeed
        {
            get { return m_AnimSpeed; }
            private set
            {
                // Negative speeds are clamped to 0.
                m_AnimSpeed = value <= 0 ? 0 : value;
            }
        }
        public SpriteRenderer AnimRenderer { get; }
        public Image Image { get; }

        public bool IsFinish { get; private set; }
        public bool IsPause { get; private set; }
        private float m_AnimSpeed = 30;

        System.Action finishAction = null;

        //设置动画数据
        public AnimaData(SpriteRenderer animRenderer, Sprite[] spriteArray, float animSpeed, bool isCircle = false,Action callBack = null)
        {
            AnimRenderer = animRenderer;
            this.spriteArray = spriteArray;
            AnimSpeed = animSpeed;
            this.isCircle = isCircle;
            // The interval is computed from the raw argument, not from the clamped AnimSpeed.
            animTimeInterval = (1.0f / animSpeed);
            animLength = spriteArray.Length;
            finishAction = callBack;
        }

        //设置动画数据
        public AnimaData(Image image, Sprite[] spriteArray, float animSpeed, bool isCircle = false,Action callBack = null)
        {
            Image = image;
            this.spriteArray = spriteArray;
            AnimSpeed = animSpeed;
            this.isCircle = isCircle;
            animTimeInterval = (1.0f / animSpeed);
            animLength = spriteArray.Length;
            finishAction = callBack;
        }


        public void UpdateAnim(float animTimer)
        {
            if (IsFinish || IsPause)
            {
                return;
            }
            timer += animTimer;
            // The frame steps at most once per call, however large the delta. At speed 30
            // (interval about 0.0333), a delta of 0.05 steps once and leaves timer at about
            // 0.0167. The index wraps by modulo, so with 4 sprites it runs 0,1,2,3,0.
            if (timer > animTimeInterval)
            {
                frameIndex++;
                frameIndex %= animLength;
                timer -= animTimeInterval;
            }
            // The sprite is written on every call, even when the frame did not change. Each
            // constructor sets only one of the two components.
            if (AnimRenderer != null)
            {
                AnimRenderer.sprite = spriteArray[frameIndex];
            }
            else if (Image != null)
            {
                Image.sprite = spriteArray[frameIndex];
            }
            // A non-looping run finishes on the call that shows the last index, such as index 3 of
            // 4 sprites. A single-sprite array finishes on its first update. A looping run never
            // finishes here.
            if (!isCircle && frameIndex == animLength - 1)
            {
                IsFinish = true;
            }
            else
            {
                IsFinish = false;
            }
            // The callback goes to Tools.Notify on the finishing call only; later calls return
            // early because IsFinish is set.
            if (IsFinish)
            {
                timer = 0;
               Tools.Notify(finishAction);
            }
        }

        /// <summary>
        /// Swaps in a new sprite array and restarts from frame 0; the pause state and timer are
        /// left as they are.
        /// </summary>
        public void Recover(Sprite[] spriteArray)
        {
            this.spriteArray = spriteArray;
            animLength = spriteArray.Length;
            IsFinish = false;
            frameIndex = 0;
        }

        /// <summary>
        /// Uses the clamped AnimSpeed, so a speed of 0 gives an infinite interval and the current
        /// frame holds.
        /// </summary>
        public void ChangeSpeed(int speed)
        {
            AnimSpeed = speed;
            animTimeInterval = (1.0f / AnimSpeed);
        }


        public void PauseAnim()
        {
            IsPause = true;
        }

        /// <summary>
        /// Sets IsFinish without invoking the finish callback.
        /// </summary>
        public void StopAnim()
        {
            frameIndex = 0;
            IsFinish = true; ;
        }

        public void PlayAnim()
        {
            IsPause = false;
        }

        /// <summary>
        /// Restarts from frame 0 and clears both finish and pause; the timer keeps any leftover.
        /// </summary>
        public void Reset()
        {
            frameIndex = 0;
            IsFinish = false;
            IsPause = false;
        }
    }
}
