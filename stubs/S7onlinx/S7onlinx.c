/* Stand-in for S7onlinx.dll, the S7 online driver's simulation switch: keeps the switch state in this process; it has no online connections. */

static int simulation_on = 0;

/* Switches simulation networking on (1) or off (0); returns the switch's state afterwards. */
int OnlDll_SimulationOnOff(unsigned int next_state)
{
    simulation_on = next_state != 0;
    return simulation_on;
}

int OnlDll_IsSimulationOn(void)
{
    return simulation_on;
}

/* The number of open connections that keep the switch from being turned off. */
int OnlDll_SimulationOnOffCheck(void)
{
    return 0;
}
