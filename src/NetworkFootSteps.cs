/*
 * Plays networked footstep sounds: when the character controller touches flat, untagged ground,
 * its speed picks a crouch, walk or run RPC that is sent to every client. Each RPC plays a random
 * concrete clip at the position of soundsGO. It then holds the step flag false for that gait's
 * step length, which spaces the steps out.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NetworkFootSteps : MonoBehaviour {
    public AudioClip[] concrete;
    public float audioStepLengthCrouch = 0.7f;
    public float audioStepLengthWalk = 0.45f;
    public float audioStepLengthRun = 0.25f;
    public float minWalkSpeed = 2.5f;
    public float maxWalkSpeed = 8f;
    public float audioVolumeCrouch = 0.2f;
    public float audioVolumeWalk = 0.8f;
    public float audioVolumeRun = 1f;
    private bool step = true;
    public GameObject soundsGO;
    public CharacterController controller;
    private string curMat;
    public PhotonView pw;
    
    public void OnEnable (){
        // Re-arms stepping whenever the component is enabled, so a false value left by an
        // unfinished wait cannot block footsteps.
        step = true;
    }
    
    public void OnControllerColliderHit ( ControllerColliderHit hit  ){
        var speed = this.controller.velocity.magnitude;
         this.curMat = hit.gameObject.tag;
        // A normal.y above 0.8 accepts only surfaces tilted less than about 37 degrees, so walls
        // and steep slopes make no sound.
        if (this.controller.isGrounded && this.step && hit.normal.y > 0.8f && this.curMat == "Untagged"){
            // The speed bands are strict: with the defaults, 1.8 crouches, 5 walks and 9 runs,
            // while exactly 2.5 or 8 plays nothing.
            if (speed < this.minWalkSpeed && speed > 1f){
                 this.pw.RPC("CrouchOnConcrete", PhotonTargets.All, new object[0]);
            }
            if (speed < this.maxWalkSpeed && speed > this.minWalkSpeed){
                 this.pw.RPC("WalkOnConcrete", PhotonTargets.All, new object[0]);
            }
            if (speed > this.maxWalkSpeed){
                 this.pw.RPC("RunOnConcrete", PhotonTargets.All, new object[0]);
            }
        }
    }
    
    [RPC]
    public IEnumerator CrouchOnConcrete (){
        // Clearing step stops further step RPCs until the crouch step length has passed.
        this.step = false;
        // The integer overload of Random.Range excludes its maximum, so any index from 0 to
        // Length-1 can be picked.
        this.PlayAudioClip(this.concrete[Random.Range(0, this.concrete.Length)], this.soundsGO.transform.position, this.audioVolumeCrouch);
        yield return new WaitForSeconds(this.audioStepLengthCrouch);
        this.step = true;
    }
    
    [RPC]
    public IEnumerator WalkOnConcrete (){
        this.step = false;
        this.PlayAudioClip(this.concrete[Random.Range(0, this.concrete.Length)], this.soundsGO.transform.position, this.audioVolumeWalk);
        yield return new WaitForSeconds(this.audioStepLengthWalk);
        this.step = true;
    }
    
    [RPC]
    public IEnumerator RunOnConcrete (){
        this.step = false;
        this.PlayAudioClip(this.concrete[Random.Range(0, this.concrete.Length)], this.soundsGO.transform.position, this.audioVolumeRun);
        yield return new WaitForSeconds(this.audioStepLengthRun);
        this.step = true;
    }
    
    public AudioSource PlayAudioClip (AudioClip clip, Vector3 position, float volume  ){
        var go = new GameObject("One shot audio");
        go.transform.position = position;
        var source = go.AddComponent(typeof(AudioSource)) as AudioSource;
        source.clip = clip;
        source.volume = volume;
        source.Play();
        // Removes the temporary object once the clip has finished playing.
        Destroy(go, clip.length);
        return source;
    }
    
}
