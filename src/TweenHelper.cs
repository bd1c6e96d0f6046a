/*
 * Drives LeanTween animations on BaseObj and Txt objects from a TweenOptions bag. Animate starts
 * one tween per option that differs from its sentinel, in a fixed order (Y, X, scale, alpha, text
 * alpha, rotation, colour), applies the shared ease, delay, repeat and callbacks to each, and
 * returns the last one. The other helpers schedule or cancel delayed calls by id, cancel every
 * tween on an object, and tween a displayed counter or a text colour.
 */
using UnityEngine;

public static class TweenHelper
{
    public static LTDescr Animate(BaseObj _obj, double _spd, TweenOptions _params)
    {
        // Returned as is, bound to no object, when every option is still at its sentinel.
        LTDescr _ltd = new LTDescr();

        if (_params.MoveY != -999)
        {
            _ltd = LeanTween.moveY(_obj.gameObject, (float)_params.MoveY, (float)_spd);
            setOptional(_ltd, _params);
        }

        if (_params.MoveX != -999)
        {
            // Strips the completion and update callbacks from the previously created tween, so
            // when several properties animate together those callbacks run once, from the newest
            // tween, rather than once per property.
            clearDuplicate(_ltd);
            _ltd = LeanTween.moveX(_obj.gameObject, (float)_params.MoveX, (float)_spd);
            setOptional(_ltd, _params);
        }

        if (_params.scale != -999)
        {
            clearDuplicate(_ltd);
            _ltd = LeanTween.scale(_obj.gameObject, new Vector3((float)_params.scale, (float)_params.scale), (float)_spd);
            setOptional(_ltd, _params);
        }

        if (_params.alpha != -999)
        {
            clearDuplicate(_ltd);
            _ltd = LeanTween.alpha(_obj.trans, (float)_params.alpha, (float)_spd);
            setOptional(_ltd, _params);
        }

        if (_params.alphaText != -999)
        {
            clearDuplicate(_ltd);
            _ltd = LeanTween.alphaText(_obj.trans, (float)_params.alphaText, (float)_spd);
            setOptional(_ltd, _params);
        }

        // The sentinel here is -1e16, the same number as TweenOptions' default of -10e15.
        if (_params.rotation != -1e16)
        {
            clearDuplicate(_ltd);
            _ltd = LeanTween.rotate(_obj.trans, (float)_params.rotation, (float)_spd);
            setOptional(_ltd, _params);
        }

        if (_params.color != string.Empty)
        {
            clearDuplicate(_ltd);
            Color _tocolor = Util.GetColor(_params.color);

            if (_params.isText != true)
            {
                _ltd = LeanTween.color(_obj.trans, _tocolor, (float)_spd);
            }
            else 
            {
                _ltd = LeanTween.colorText(_obj.trans, _tocolor, (float)_spd);
            }
            // Recursive colouring also tints the object's children.
            _ltd.setRecursive(true);
            setOptional(_ltd, _params);
        }

        return _ltd;
    }

    private static void clearDuplicate(LTDescr _ref) 
    {
        _ref._optional.onComplete = null;
        _ref._optional.onUpdateFloat = null;
    }
    private static void setOptional(LTDescr _ref, TweenOptions _params) 
    {
        if (_params.ease != LeanTweenType.notUsed)
        {
            _ref.setEase(_params.ease);
        }

        if (_params.complete != null)
        {
            _ref.setOnComplete(_params.complete);
        }

        if (_params.update != null)
        {
            _ref.setOnUpdate(_params.update);
        }

        if (_params.delay != -999)
        {
            _ref.setDelay((float)_params.delay);
        }

        if (_params.repeat != -999)
        {
            _ref.setRepeat(_params.repeat);
        }

        if (_params.PingPong != false)
        {
            _ref.setLoopPingPong();
        }
    }

    public static void Kill(BaseObj _obj, bool _fireOnComplete = false) 
    {
        // Cancels every LeanTween tween on the object; with _fireOnComplete true their completion
        // callbacks run as they are cancelled.
        LeanTween.cancel(_obj.gameObject, _fireOnComplete);
    }

    public static int delayed(System.Action _func, double _time)
    {
        LTDescr _ltd = LeanTween.delayedCall((float)_time, _func);
        // This id is what killDelayed takes to cancel the call before it fires.
        return _ltd.id;
    }

    public static int delayedParams(System.Action<object> _func, double _time, GenericObj _params = null) 
    {
        // _params is handed to _func as its object argument when the delay ends.
        LTDescr _ltd = LeanTween.delayedCall((float)_time, _func).setOnCompleteParam(_params);
        return _ltd.id;
    }

    public static void killDelayed(int _id)
    {
        LeanTween.cancel(_id);
    }

    public static void TweenNumber(Txt _text, double _spd, int _start, int _end) 
    {
        LeanTween.value(_text.gameObject, (float _val) => {

            // Flooring shows whole numbers only: tweening 0 to 10 passes values such as 3.7,
            // displayed as 3.
            _text.text = Mathf.Floor(_val).ToString();
        }, _start, _end, (float)_spd);
    }

    public static void TweenTextColor(Txt _text, double _spd, string _color, double _alpha) 
    {
        // Starts from the text's current colour, so hue and alpha both blend toward the target.
        Color curColor = _text.txt.color;
        Color finalColor = Util.GetColor(_color, _alpha);

        LeanTween.value(_text.gameObject, (Color _val) =>
        {
            _text.txt.color = _val;

        }, curColor, finalColor, (float)_spd);
    }
}
