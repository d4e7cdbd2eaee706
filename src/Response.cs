/*
 * Empty abstract base class Response; it declares no members and holds no state.
 */
using UnityEngine;

public abstract class Response
{
}
