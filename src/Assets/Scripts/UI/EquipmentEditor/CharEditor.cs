/*
 * SwitchPart picks a part array by Part_Type, turns on the object at the given index and turns off
 * the rest. The two animation methods drive separate Animators: the face by an integer parameter,
 * the body by a state name.
 */
using UnityEngine;

// The character of the designer panels (CSEquipPanel, CSFacePanel): shows one part of each list and plays its animations.
public class CharEditor : MonoBehaviour
{
    public GameObject[] _HeadArray;             // 臉部
    public GameObject[] _HairArray;             // 髮型
    public GameObject[] _BodyArray;             // 衣服
    public GameObject[] _ShoesArray;            // 鞋子

    public Animator _BodyAnimator;
    public Animator _FaceAnimator;

    public void SwitchPart(int index, Part_Type type)
    {
        // Each of the four Part_Type values (Head, Hair, Cloths, Shoes) selects its own array
        // below.
        GameObject[] parts = null;
        switch (type)
        {
            case Part_Type.Head:
                parts = _HeadArray;
                break;

            case Part_Type.Hair:
                parts = _HairArray;
                break;

            case Part_Type.Cloths:
                parts = _BodyArray;
                break;

            case Part_Type.Shoes:
                parts = _ShoesArray;
                break;
        }

        for (int i = 0; i < parts.Length; ++i)
        {
            // Only the object at index stays active. For example, index 2 in an array of four
            // shows only parts[2], while an index outside the range hides every part.
            parts[i].SetActive(i == index);
        }
    }

    public void ChangeFaceAnimation(int index, Anima_Type type)
    {
        if (type == Anima_Type.FaceEffect)
        {
            // FaceEffect writes the "Facial_SP_effect" integer; every other Anima_Type writes
            // "ComicFcial" instead.
            _FaceAnimator.SetInteger("Facial_SP_effect", index);
        }
        else
        {
            _FaceAnimator.SetInteger("ComicFcial", index);
        }
    }

    public void ChangeActionAnimation(string name)
    {
        // Play is given the hash of the state name, so name must match an animator state for
        // anything to change.
        _BodyAnimator.Play(Animator.StringToHash(name));
    }
}
