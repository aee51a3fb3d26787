TEST_CASE "Conveyor"
PROPERTY
AUTHOR : "Tester"
VERSION : "0.2"
COMMENT : "the belt stops"
SERVER_ADDRESS : "opc.tcp://localhost:4840"
FOLDER_PATH : ""
SELECTED_SERVER_INTERFACE : "UserDefinedProfile"
END_PROPERTY
STEP: "Stop belt"
    "Motor_DB".Speed := 0;
    WAIT(T#10ms);
    ASSERT.Equal("Motor_DB".Running, FALSE);
END_STEP
END_TEST_CASE
