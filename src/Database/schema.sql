-- Tables read by VastgoedData.GetLogboekData: the activity log of an object, the object with its
-- address, and the project it belongs to. Ids are GUIDs stored as text.
CREATE TABLE IF NOT EXISTS ae_project (
    id CHAR(36) NOT NULL PRIMARY KEY,
    projectgegevens_gebouw VARCHAR(255)
);

CREATE TABLE IF NOT EXISTS ae_object (
    id CHAR(36) NOT NULL PRIMARY KEY,
    projectid CHAR(36) NOT NULL,
    objectadresgegevens_vheStrings VARCHAR(255),
    objectobject_naamObject VARCHAR(255),
    objectadresgegevens_straat VARCHAR(255),
    objectadresgegevens_huisnummer INT,
    objectadresgegevens_huisletterHuisnummertoevoeging VARCHAR(20),
    objectadresgegevens_detailaanduiding VARCHAR(50),
    objectadresgegevens_postcode VARCHAR(10),
    objectadresgegevens_plaats VARCHAR(255),
    objectadresgegevens_complex VARCHAR(255),
    objectadresgegevens_wijk VARCHAR(255),
    objectadresgegevens_vestiging VARCHAR(255),
    FOREIGN KEY (projectid) REFERENCES ae_project (id)
);

CREATE TABLE IF NOT EXISTS ae_logboek (
    objectid CHAR(36) NOT NULL,
    datumtijd DATETIME NOT NULL,
    userCode VARCHAR(50),
    actieOmschrijving VARCHAR(255),
    comment TEXT,
    FOREIGN KEY (objectid) REFERENCES ae_object (id)
);
