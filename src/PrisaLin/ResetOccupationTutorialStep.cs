/*
 * A step that, when started, calls Accelerate with the largest float on the active mission if
 * there is one. It then resets the crew's occupation and cooldown and finishes at once. It reports
 * no player event type, so it is never indexed for event routing while it waits as a start point.
 */
using System;
using UnityEngine;

namespace PrisaLin
{
    public class ResetOccupationTutorialStep : BaseTutorialStep
    {
        private readonly IPlayerWallet _playerWallet;

        private readonly ICrewMembersOwner _crewMembersOwner;
        private readonly IProcessOwner _processOwner;

        public ResetOccupationTutorialStep(IWindowsManager windowsManager, IPlayerWallet plMoney, ICrewMembersOwner crewMembersOwner, IProcessOwner processOwner)
        {
            _PopupManager = windowsManager;

            _playerWallet = plMoney;

            _crewMembersOwner = crewMembersOwner;
            _processOwner = processOwner;
        }

        public override void Start()
        {
            base.Start();

            var mis = _processOwner.GetActiveMission();
            // With no active mission, the acceleration is skipped and only the crew reset runs.
            if (mis != null)
                mis.Accelerate(Single.MaxValue);

            _crewMembersOwner.ResetOccupationAndCoolDown();
            OnFinishStep();
        }

        public override TypeOfPlayerEvent GetTutorialTypeOfPlayerEvent()
        {
            return TypeOfPlayerEvent.Undefined;
        }
    }
}
