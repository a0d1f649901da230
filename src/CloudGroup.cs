using UnityEngine;


// eMoveMethod can be used to restrict the clouds to only move
// side-to-side or up-and-down or around in a circle.
public enum eMoveMethod
{
   LeftRight,
   UpDown,
   CircularXY_Clockwise,
   CircularXY_CounterClockwise,
   CircularXZ_Clockwise,
   CircularXZ_CounterClockwise,
   CircularYZ_Clockwise,
   CircularYZ_CounterClockwise
}

public enum eCloudFlowBehavior
{
    SwitchLeftRight,
    FlowTheSameWay
}
