/*
 * Starts authorization on enable, or shows the main menu if already authorized.
 */
using UnityEngine;

public class AuthScreen : MonoBehaviour {
    void OnEnable() {
        if(!UserAuth.authorized) {
            UserAuth.BeginAuthorization();
        } else {
            FrontEnd.activeMenu = FrontEnd.SUBMENU.MAIN;
        }
    }
}
