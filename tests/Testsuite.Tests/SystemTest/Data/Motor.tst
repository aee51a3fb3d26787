TEST_CASE "Start motor"
PROPERTY
    AUTHOR : Tester
    VERSION : 0.1
    COMMENT : starts the motor
END_PROPERTY
STEP: "Start"
    "Motor_DB".Speed := 20;
    ASSERT.Equal("Motor_DB".Speed, 20);
END_STEP
END_TEST_CASE

TEST_CASE Stop
STEP: "Stop"
    "Motor_DB".Speed := 0;
END_STEP
END_TEST_CASE
