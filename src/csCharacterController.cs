/*
 * Hero type that adds nothing to csHeroBase.
 */
using UnityEngine;

public class csCharacterController : csHeroBase
{
}
