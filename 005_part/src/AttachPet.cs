/*
 * Reacts to the first 2D collision reported to this component during a round of the pet game,
 * whose state lives in the PetVSGameClass singleton. The shared colliderFlag gates the handler, so
 * only one hit is handled while the flag stays true. On a hit the gun image shrinks away, a hit
 * effect appears on the side where the struck object's parent sits, and the struck image turns
 * red. A short coroutine then puts the struck object back, disables the gun's collider, turns both
 * pets white and starts the score animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 魔宠
/// </summary>
public class AttachPet : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    private void OnCollisionEnter2D(Collision2D _boxCollider2D)
    {
  
        // While the flag is true, later collisions do nothing, so one hit cannot be scored twice.
        if (PetVSGameClass._InstancePetVSGameClass.colliderFlag)
        {
            return;
        }
        iTween.ScaleTo(PetVSGameClass._InstancePetVSGameClass.img_GUN.gameObject, iTween.Hash("scale", Vector3.zero, "time", 0.1f));

        PetVSGameClass._InstancePetVSGameClass.colliderFlag = true;
        GameObject _GOInstantia = GameObject.Instantiate(PetVSGameClass._InstancePetVSGameClass.obj_colliderPre);
        _GOInstantia.transform.SetParent(PetVSGameClass._InstancePetVSGameClass.gameObject.transform);
        _GOInstantia.transform.localScale = new Vector3(1.5f, 1.5f);

       
        _boxCollider2D.transform.GetComponent<Image>().color = Color.red;
        // A parent x below zero places the effect at world x -4 and above zero at 4. At exactly
        // zero neither branch runs, so the effect keeps its spawn position and no reset is
        // scheduled.
        if (_boxCollider2D.transform.parent.localPosition.x < 0)
        {
            _GOInstantia.transform.position= new Vector3(-4, -1);


            StartCoroutine(ResetPos(_boxCollider2D.transform, Vector3.zero, Vector3.zero, 0.05f));
        }
        else if (_boxCollider2D.transform.parent.localPosition.x > 0)
        {
            _GOInstantia.transform.position = new Vector3(4, -1);
            StartCoroutine(ResetPos(_boxCollider2D.transform, Vector3.zero, Vector3.zero, 0.05f));
        }
    }

    private IEnumerator ResetPos(Transform _transform, Vector3 _vector3, Vector3 _vector3Deg, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        _transform.localPosition = _vector3;
        _transform.rotation = Quaternion.Euler(_vector3Deg);
        PetVSGameClass._InstancePetVSGameClass.img_GUN.GetComponent<BoxCollider2D>().enabled = false;
        PetVSGameClass._InstancePetVSGameClass.img_leftPet.rectTransform.GetChild(0).GetComponent<Image>().color = Color.white;
        PetVSGameClass._InstancePetVSGameClass.img_rightPet.rectTransform.GetChild(0).GetComponent<Image>().color = Color.white;
        // The score coroutine is started on this component, not on the singleton, so it runs on
        // this object.
        StartCoroutine(PetVSGameClass._InstancePetVSGameClass.IAniScore(1000));
    }
}
